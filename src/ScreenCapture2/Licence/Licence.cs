/*
 * Holds the program's licence as static state and decides whether it counts as valid. Setup loads
 * the stored name and key from the registry. ReCheck turns them into a LicenceState and an expiry
 * date, and IsValid reads that state, so Setup or ReCheck must run before IsValid or State mean
 * anything. ReCheck first tests the key's shape with CheckLicenceKeyFormat and only then asks
 * LicenceHelper.VerifyRegCode about each licence type in turn. Setting Key or Name stores the
 * value in the registry but does not run ReCheck again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScreenCapture2.Licence;
// ------------------------------------------------------------------------------------
// checking the licence
// ------------------------------------------------------------------------------------

namespace ScreenCapture2.Licence
{
    sealed internal class Licence
    {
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
        /// <summary>
        /// Stays DateTime.MinValue until a key verifies. ReCheck leaves it untouched when no type
        /// verifies, so it can keep the date from an earlier successful check.
        /// </summary>
        static DateTime _expireDate;
        static int _extendedValidity;
        static string _password;
        /// <summary>
        /// The stored name and key lie under the product's key in HKEY_CURRENT_USER.
        /// </summary>
        static readonly DVR.Basics.RegistryHelper registry = new DVR.Basics.RegistryHelper(Microsoft.Win32.Registry.CurrentUser, @"Software\" + Preferences.SettingsSection.ProductName);

        /// <summary>
        /// True only for a valid, unexpired licence; unless noMsgBox, the user is told why not.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static bool IsValid(bool noMsgBox)
        {
            // Demo counts as unlicensed here, so a demo state always reaches the message, even
            // with a future expiry date.
            bool licensed = _state == LicenceState.Full || _state == LicenceState.Limited || _state == LicenceState.Beta;
            // An expiry equal to today still passes, because the comparison is against the start
            // of today.
            if (licensed && _expireDate >= DateTime.Today)
                return true;
            // A licensed state that gets this far has expired, so the text says so; any other
            // state is named in the message instead.
            if (!noMsgBox)
                System.Windows.Forms.MessageBox.Show(licensed ? "The licence expired on " + _expireDate.ToShortDateString() + "." : "The program is not licensed (" + _state + "): it runs as a demo.",
                    Preferences.SettingsSection.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Licence() { }

        /// <summary>
        /// Key and Name are stored for the next start; the others are kept while the program runs.
        /// </summary>
        public static string Serialnumber
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _serialnumber; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _serialnumber = value; }
        }
        public static string Key
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _key; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _key = value; registry.Write("Key", value); }
        }
        public static string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _name = value; registry.Write("Name", value); }
        }
        public static uint CustomerId
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _customerId; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _customerId = value; }
        }
        public static string Password
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _password; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _password = value; }
        }
        public static System.DateTime ExpireDate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _expireDate; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { _expireDate = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReCheck()
        {
            // No key: None; a key of the wrong form or one that VerifyRegCode refuses: Invalid.
            List<int> wrongGroups;
            if (string.IsNullOrEmpty(_key))
                _state = LicenceState.None;
            else if (CheckLicenceKeyFormat(_key, out wrongGroups) != FormatCheckResult.Valid)
                _state = LicenceState.Invalid;
            else
            {
                // Invalid is the result unless one of the types below verifies.
                _state = LicenceState.Invalid;
                // Types are tried in this order and the first that verifies wins, so a key that
                // verified for both Full and Limited would count as Full.
                foreach (LicenceState type in new[] { LicenceState.Full, LicenceState.Beta, LicenceState.Limited, LicenceState.Demo })
                {
                    DateTime expire;
                    // VerifyRegCode as written returns false for every input, so a well-formed key
                    // ends here as Invalid.
                    if (LicenceHelper.VerifyRegCode(_name, _key, (uint)type, out expire))
                    {
                        _expireDate = expire;
                        // A genuine but expired key falls back to Demo rather than Invalid. For
                        // example, a Full key that expired yesterday gives Demo with ExpireDate
                        // set to yesterday, and IsValid then reports it as not licensed.
                        _state = expire >= DateTime.Today ? type : LicenceState.Demo;
                        break;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Setup(bool noMsgBox)
        {
            // The fields are assigned directly rather than through Key and Name, so loading does
            // not write the same values back to the registry.
            _name = registry.Read("Name");
            _key = registry.Read("Key");
            ReCheck();
            // The result is discarded; the call only shows the message unless noMsgBox is set, and
            // callers read State or call IsValid again.
            IsValid(noMsgBox);
        }

        /// <summary>
        /// Unknown until Setup or ReCheck has run.
        /// </summary>
        public static LicenceState State
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _state; }
        }
        public enum FormatCheckResult
        {
            Valid = 0,
            InvalidProduct = 1,
            InvalidLength = 2,
            InvalidChar = 4,
            InvalidGroup = 10,
        }
        /// <summary>
        /// The key is the product letter and five groups of five key characters, split by "-"; a
        /// valid key sets wrongGroups to null, so a caller must check for null before iterating the list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FormatCheckResult CheckLicenceKeyFormat(string key, out System.Collections.Generic.List<int> wrongGroups)
        {
            wrongGroups = new System.Collections.Generic.List<int>();
            // 31 characters are the product letter, its dash, 25 key characters and 4 group
            // dashes. A null key also fails here, and it leaves wrongGroups empty rather than
            // null.
            if (key == null || key.Length != 31)
                return FormatCheckResult.InvalidLength;
            // The product letter is compared case-sensitively, unlike the group characters.
            if (key[0] != ShortProductCode || key[1] != '-')
                return FormatCheckResult.InvalidProduct;
            // With a misplaced dash the split does not yield five groups, and then every piece is
            // marked InvalidGroup; six pieces, for example, put 1 to 6 into wrongGroups.
            string[] groups = key.Substring(2).Split('-');
            FormatCheckResult result = FormatCheckResult.Valid;
            // Characters are uppercased before the alphabet test, so lowercase key letters pass.
            // Anything above 127 is refused before the byte cast, which keeps only the low byte
            // and would turn U+0141 into 0x41, an 'A'.
            for (int i = 0; i < groups.Length; i++)
            {
                // InvalidGroup overwrites an earlier InvalidChar, but InvalidChar never replaces
                // InvalidGroup, so the result names the worse kind of fault found.
                if (groups.Length != 5 || groups[i].Length != 5)
                    result = FormatCheckResult.InvalidGroup;
                else if (groups[i].ToUpperInvariant().Any(c => c > 127 || !LicenceHelper.IsABCChar((byte)c)))
                    result = result == FormatCheckResult.Valid ? FormatCheckResult.InvalidChar : result;
                else
                    continue;
                // Group numbers are 1-based, so a bad last group adds 5.
                wrongGroups.Add(i + 1);
            }
            if (result != FormatCheckResult.Valid)
                return result;
            wrongGroups = null;
            return FormatCheckResult.Valid;
        }
        /// <summary>
        /// The first letter of the product's name, which every key starts with.
        /// </summary>
        public static char ShortProductCode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return Preferences.SettingsSection.ProductName[0]; } }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ulong GetHardwareID() { return 0; }

        /// <summary>
        /// All members are static, so an instance holds no licence state of its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Licence() { }
    }
}
