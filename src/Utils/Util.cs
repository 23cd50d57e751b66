using System;
using System.IO;
using System.Text;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using DVR.Basics;
using System.Net;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;

namespace Utils
{
    public class Util
    {
        /// <summary>
        /// Negative on purpose so it cannot be confused with a real page or download id.
        /// </summary>
        public const int BackupId = -1;
        private static string _pcId;

        public static string GetDirectlink(int pageId)
        {
            return GetDirectlink(false, pageId);
        }
        public static string GetDirectlink(bool isDownloadLink, int downloadId)
        {
            // The address of a page or a download on the vendor's server (main or backup, as BWs says).
            return string.Format("{0}{1}?id={2}", ScreenCapture2.Preferences.Preferences.Current.Services.BaseUrl, isDownloadLink ? "download.php" : "page.php", downloadId);
        }
        #region Prozedures
        public static void DoEvents()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// With hiberate false the system goes into sleep instead of hibernation; the call returns
        /// false when the power state change fails.
        /// </summary>
        [DllImport("Powrprof.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern bool SetSuspendState(bool hiberate, bool forceCritical, bool disableWakeEvent);


        /// <summary>
        /// Shutdown PC while hibernate the system if possible
        /// </summary>
        /// <param name="standby">standby?</param>
        public static void WindowsShutdown(bool standby)
        {
            if (standby)
                SetSuspendState(false, false, false);
            else
                System.Diagnostics.Process.Start("shutdown", "/s /t 0");
        }
        /// <remarks>
        /// Converts a byte array to a string of hexadecimal characters
        /// </remarks>
        /// <param name="bytes">byte array to convert</param>
        /// <returns>converted string</returns>
        public static string BytesToHex(byte[] bytes)
        {
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                hex.Append(b.ToString("x2"));
            return hex.ToString();
        }

        public static void ExitApplication()
        {
            Application.Exit();
        }
        #endregion
        /// <summary>
        /// Create a proxy object from preferences
        /// </summary>
        /// <returns></returns>
        public static IWebProxy GetProxy()
        {
            ScreenCapture2.Preferences.SettingsPreferences.ServiceUrls urls = ScreenCapture2.Preferences.Preferences.Current.Services;
            if (urls.ProxyUse)
            {
                WebProxy proxy = new WebProxy(urls.ProxyUrl, urls.ProxyPort);
                if (!string.IsNullOrEmpty(urls.ProxyUser))
                    proxy.Credentials = new NetworkCredential(urls.ProxyUser, urls.ProxyPw);
                return proxy;
            }
            return null;
        }

        /// <summary>
        /// An id of this PC, the same on every call.
        /// </summary>
        public static string GetPcID()
        {
            // Built once from the processor id and the system volume's serial (Windows Management).
            if (_pcId == null)
            {
                string processor = "";
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor"))
                    foreach (ManagementBaseObject cpu in searcher.Get())
                        processor += cpu["ProcessorId"];
                _pcId = Crypto.HashSHA256(processor + GetVolumeSerial(Path.GetPathRoot(Environment.SystemDirectory).Substring(0, 1)));
            }
            return _pcId;
        }

        /// <remarks>
        /// Retrieves the hard disk volume serial number
        /// </remarks>
        /// <param name="strDriveLetter">Drive letter of volume to query</param>
        /// <returns>Volume serial number</returns>
        public static uint GetVolumeSerial(string strDriveLetter)
        {
            using (ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + strDriveLetter + ":\""))
            {
                disk.Get();
                return Convert.ToUInt32(disk["VolumeSerialNumber"].ToString(), 16);
            }
        }

        /// <summary>
        /// Do not use Sleep, but sit and wait for given time
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void Wait(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }
    }

    /// <summary>
    /// This class contains several encryption/decryption tools
    /// </summary>
    public class Crypto
    {
        /// <summary>
        /// The password of the string overloads, and the salt from which a password's key and IV
        /// are derived.
        /// </summary>
        private const string InternalPassword = "ScreenCapture2.Crypto";
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("ScreenCapture2 salt");

        #region AES encryption
        /// <summary>
        /// This function can encrypt any array of bytes using AES algorithm.
        /// </summary>
        /// <param name="clearData">The array of bytes to encrypt.</param>
        /// <param name="Key">The array of bytes used as Key in the AES algorithm.</param>
        /// <param name="IV">The array of bytes used as IV in the AES algorithm.</param>
        /// <returns>The encrypted data.</returns>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    cs.Write(clearData, 0, clearData.Length);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// The string overloads of Encrypt and Decrypt take no key or password, so the key must
        /// come from somewhere inside Crypto.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(clearText), InternalPassword));
        }

        /// <summary>
        /// Encrypt a array of bytes using AES symmetric algorithm
        /// </summary>
        /// <param name="clearData">Array of bytes to encrypt</param>
        /// <param name="Password">password</param>
        /// <returns>A array of bytes with encrypted value</returns>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(Password, Salt))
                return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }
        /// <summary>
        /// Encrypt a file using AES symmetric algorithm
        /// </summary>
        /// <param name="fileIn">Path to the clear file</param>
        /// <param name="fileOut">Path to the file to write encrypted data</param>
        /// <param name="Password">password</param>
        public static void Encrypt(string fileIn, string fileOut, string Password)
        {
            File.WriteAllBytes(fileOut, Encrypt(File.ReadAllBytes(fileIn), Password));
        }
        /// <summary>
        /// Decrypt a array of bytes using AES algorithm
        /// </summary>
        /// <param name="cipherData">Array of bytes to decrypt</param>
        /// <param name="Key">AES key</param>
        /// <param name="IV">AES IV</param>
        /// <returns>The decrypted value</returns>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            using (Aes aes = Aes.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                    cs.Write(cipherData, 0, cipherData.Length);
                return ms.ToArray();
            }
        }
        public static string Decrypt(string cipherText)
        {
            return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(cipherText), InternalPassword));
        }
        /// <summary>
        /// Decrypt a byte array using AES symmetric algorithm
        /// </summary>
        /// <param name="cipherData">Array of bytes to decrypt</param>
        /// <param name="Password">Password</param>
        /// <returns>A array of bytes with decrypted value</returns>
        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(Password, Salt))
                return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Decrypt a file using AES symmetric algorithm
        /// </summary>
        /// <param name="fileIn">Path to the encrypted file.</param>
        /// <param name="fileOut">Path to the file to write the decryption result</param>
        /// <param name="Password">Password</param>
        public static void Decrypt(string fileIn, string fileOut, string Password)
        {
            File.WriteAllBytes(fileOut, Decrypt(File.ReadAllBytes(fileIn), Password));
        }
        #endregion
        #region hashing
        /// <summary>
        /// Computes hash value of given string using SHA256 hash algorithm
        /// </summary>
        /// <param name="Password">String to hash</param>
        /// <returns></returns>
        public static string HashSHA256(string Password)
        {
            return HashSHA256(Password, Encoding.UTF8);
        }
        /// <summary>
        /// Hashes of one string taken with different encodings differ, so both sides must use the
        /// same encoding.
        /// </summary>
        public static string HashSHA256(string Password, Encoding encoding)
        {
            return HashSHA256(encoding.GetBytes(Password));
        }
        /// <summary>
        /// The hash as hexadecimal characters.
        /// </summary>
        public static string HashSHA256(byte[] Password)
        {
            using (SHA256 sha = SHA256.Create())
                return Util.BytesToHex(sha.ComputeHash(Password));
        }
        #endregion
    }
}
