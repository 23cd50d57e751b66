using System;
using ScreenCapture2.Licence;
// ------------------------------------------------------------------------------------
// checking the licence
// ------------------------------------------------------------------------------------

namespace ScreenCapture2.Licence
{
    /// <summary>
    /// Holds the licence state. All fields are static, so objects made through the public
    /// constructor share one state and carry nothing of their own.
    /// </summary>
    sealed internal class Licence
    {
        /// <summary>
        /// IsBeta is a constant false, and BetaDate keeps its default value because the static
        /// constructor assigns nothing.
        /// </summary>
        const bool IsBeta = false;
        static readonly DateTime BetaDate;
        public enum LicenceState
        {
            Unknown,
            None,
            Invalid,
            Demo,
            Limited,
            Beta,
            Full
        }
        static string _serialnumber;
        static string _key;
        static string _name;
        static string _licenceName;
        static LicenceState _state;
        static uint _customerId;
        static DateTime _installDate;
        static DateTime _expireDate;
        static int _extendedValidity;

        /// <summary>
        /// Always returns false, whatever noMsgBox is, so any feature gated on this treats every
        /// install as unlicensed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static bool IsValid(bool noMsgBox) { return false; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Licence() { }

        /// <summary>
        /// These setters discard their value and the getters return null, 0 or a default DateTime,
        /// so nothing written through Serialnumber, Key, Name, CustomerId, Password or ExpireDate
        /// can be read back.
        /// </summary>
        public static string Serialnumber
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }
        public static string Key
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }
        public static string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }
        public static uint CustomerId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return 0; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }
        public static string Password
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }
        public static System.DateTime ExpireDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return new DateTime(); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReCheck() { }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Setup(bool noMsgBox) { }

        /// <summary>
        /// Always Unknown, even after Setup or ReCheck, so None, Invalid, Demo, Limited, Beta and
        /// Full are never reported.
        /// </summary>
        public static LicenceState State
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return Licence.LicenceState.Unknown; }
        }
        /// <summary>
        /// Most values are single bits, but InvalidGroup is 10, which is 8 plus 2. A result made by
        /// combining values with | that includes InvalidGroup also sets the InvalidLength bit, so
        /// the two cannot be told apart by bit tests.
        /// </summary>
        public enum FormatCheckResult
        {
            Valid = 0,
            InvalidProduct = 1,
            InvalidLength = 2,
            InvalidChar = 4,
            InvalidGroup = 10,
        }
        /// <summary>
        /// Always returns Valid and sets wrongGroups to null, so a caller must check for null
        /// before iterating the list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FormatCheckResult CheckLicenceKeyFormat(string key, out System.Collections.Generic.List<int> wrongGroups)
        {
            wrongGroups = null;
            return FormatCheckResult.Valid;
        }
        /// <summary>
        /// Always returns the null character rather than a printable product letter.
        /// </summary>
        public static char ShortProductCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return '\0'; } }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ulong GetHardwareID() { return 0; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Licence() { }
    }
}
