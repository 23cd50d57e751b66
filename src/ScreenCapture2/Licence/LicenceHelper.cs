/*
 * Supplies the key alphabet that Licence.CheckLicenceKeyFormat tests characters against. It also
 * supplies VerifyRegCode, which Licence.ReCheck calls once per licence type until one verifies.
 */
using System;
using System.Runtime.CompilerServices;
// ------------------------------------------------------------------------------------
// Stuff for licence (type for licence, hardware id, helper functions...
// ------------------------------------------------------------------------------------
namespace ScreenCapture2.Licence
{
    /// <summary>
    /// Static helper for hardware identity, key characters, the stream cipher and checksums. Only the
    /// key alphabet (InitABC, IsABCChar) is filled; the other members return zero, null or false, so
    /// callers get no hardware id, no decoded key and no checksum.
    /// </summary>
    static internal class LicenceHelper
    {
        private static ulong _hardwareID;

        /// <summary>
        /// The static constructor builds the alphabet tables before any member runs, so IsABCChar
        /// never meets null tables.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenceHelper() { InitABC(); }

        public static ulong HardwareID
        {
            // Returns 0 whatever _hardwareID holds, and the setter discards the value it is given.
            [MethodImpl(MethodImplOptions.NoInlining)]
        get { return 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
        public static ulong HardwareIDBig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Int2ABC maps an index from 0 to 31 to its ASCII character. ABC2Int is the reverse: it is
        /// indexed by byte and holds -1 for bytes outside the alphabet.
        /// </summary>
        static byte[] Int2ABC;
        static int ABCSize;
        static int[] ABC2Int;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt32 GetABC2Int(string abc) { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetInt2ABC(UInt32 value) { return null; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitABC()
        {
            // The key alphabet: letters and digits without the look-alikes I, O, 0 and 1.
            Int2ABC = System.Text.Encoding.ASCII.GetBytes("ABCDEFGHJKLMNPQRSTUVWXYZ23456789");
            // ABCSize is 32, the length of the alphabet string.
            ABCSize = Int2ABC.Length;
            ABC2Int = new int[256];
            // Every byte starts at -1, so any character that is not listed is refused.
            for (int i = 0; i < ABC2Int.Length; i++)
                ABC2Int[i] = -1;
            for (int i = 0; i < ABCSize; i++)
                ABC2Int[Int2ABC[i]] = i;
        }
        /// <summary>
        /// A byte argument can only be 0 to 255, so the 256-entry table is never indexed out of
        /// range. Lowercase letters map to -1 and return false, which is why the caller uppercases
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsABCChar(byte ch) { return ABC2Int[ch] >= 0; }

        private static byte[] RC4_State;
        private static int RC4_I;
        private static int RC4_J;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteBits(int v, int _cnt, ref int p, ref byte[] buf, ref byte mask) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ReadBits(ref UInt32 _res, int _cnt, ref int p, byte[] buf, ref byte mask) { }

        private static uint[] _arrCRC32Lookup;

        private static ulong _hardwareIDHash;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MsgTrim(string s) { return null; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RC4_Init(string S, int SLen) { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RC4_Init(byte[] S, int SLen) { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte RC4_GetByte() { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte GetBit(byte b, byte bmask) { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void NextBit(ref byte bmask, ref int p) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HFE(byte[] MsgBits, byte[] SignBits) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool VerifyRegCode(string RegName, string RegCode, uint LicType, out DateTime Expire)
        {
            // The out parameter must be set on every path. Because the method returns false,
            // ReCheck never copies this date into ExpireDate.
            Expire = new DateTime(2000, 01, 01);
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ConvertHardwareIDReverse(ulong nHardwareID) { return null; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt32 GetStringCRC32(string strText) { return 0; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static uint GetFileCRC32(string filename) { return 0; }
    }
}
