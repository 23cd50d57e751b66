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
        /// Returns null on every call, so callers cannot rely on a stable id.
        /// </summary>
        public static string GetPcID()
        {
            return null;
        }

        /// <remarks>
        /// Retrieves the hard disk volume serial number
        /// </remarks>
        /// <param name="strDriveLetter">Drive letter of volume to query</param>
        /// <returns>Volume serial number</returns>
        public static uint GetVolumeSerial(string strDriveLetter)
        {
            return 0;
        }

        /// <summary>
        /// Do not use Sleep, but sit and wait for given time
        /// </summary>
        /// <param name="milliseconds"></param>
        public static void Wait2(int milliseconds)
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
            return null;
        }
        /// <summary>
        /// The string overloads of Encrypt and Decrypt take no key or password, so the key must
        /// come from somewhere inside Crypto.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            return null;
        }

        /// <summary>
        /// Encrypt a array of bytes using AES symmetric algorithm
        /// </summary>
        /// <param name="clearData">Array of bytes to encrypt</param>
        /// <param name="Password">password</param>
        /// <returns>A array of bytes with encrypted value</returns>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            return null;
        }
        /// <summary>
        /// Encrypt a file using AES symmetric algorithm
        /// </summary>
        /// <param name="fileIn">Path to the clear file</param>
        /// <param name="fileOut">Path to the file to write encrypted data</param>
        /// <param name="Password">password</param>
        public static void Encrypt(string fileIn, string fileOut, string Password)
        {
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
            return null;
        }
        public static string Decrypt(string cipherText)
        {
            return null;
        }
        /// <summary>
        /// Decrypt a byte array using AES symmetric algorithm
        /// </summary>
        /// <param name="cipherData">Array of bytes to decrypt</param>
        /// <param name="Password">Password</param>
        /// <returns>A array of bytes with decrypted value</returns>
        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            return null;
        }

        /// <summary>
        /// Decrypt a file using AES symmetric algorithm
        /// </summary>
        /// <param name="fileIn">Path to the encrypted file.</param>
        /// <param name="fileOut">Path to the file to write the decryption result</param>
        /// <param name="Password">Password</param>
        public static void Decrypt(string fileIn, string fileOut, string Password)
        {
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
            return null;
        }
        /// <summary>
        /// Hashes of one string taken with different encodings differ, so both sides must use the
        /// same encoding.
        /// </summary>
        public static string HashSHA256(string Password, Encoding encoding)
        {
            return null;
        }
        /// <summary>
        /// Every HashSHA256 overload returns null.
        /// </summary>
        public static string HashSHA256(byte[] Password)
        {
            return null;
        }
        #endregion
    }
}
