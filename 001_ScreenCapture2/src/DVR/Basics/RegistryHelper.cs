using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
namespace DVR.Basics
{
	public class RegistryHelper
	{
		/// <summary>
		/// RegCreateKey opens the key if it already exists and creates it otherwise; the handle it
		/// returns must be released with RegCloseKey.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "RegCreateKey", CharSet = CharSet.Unicode)]
		private static extern int RegCreateKey(uint keyBase, string keyName, out IntPtr keyHandle);
		/// <summary>
		/// No CharSet is given, so strings are marshalled as ANSI, which matches the ANSI "A" entry
		/// point.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern int RegOpenKeyA(uint hKey, string lpSubKey, ref IntPtr phkResult);
		/// <summary>
		/// Data is passed as a single Int32 by reference, so this import can only write 4-byte
		/// values, and rawDataLength should be 4.
		/// </summary>
		[DllImport("advapi32.dll", EntryPoint = "RegSetValueEx", CharSet = CharSet.Unicode)]
		private static extern int RegSetValueEx(IntPtr keyBase, string valueName, IntPtr reserved, Microsoft.Win32.RegistryValueKind type, ref Int32 data, int rawDataLength);
		[DllImport("advapi32.dll", EntryPoint = "RegCloseKey", CharSet = CharSet.Unicode)]
		private static extern int RegCloseKey(IntPtr keyHandle);

		private bool _showError;
		private string _subKey;
		private Microsoft.Win32.RegistryKey _baseRegistryKey;
		private RegistryRights _accessRights;

		/// <summary>
		/// Private so that every instance is built with a base key and a subkey.
		/// </summary>
		private RegistryHelper()
		{
			// disabled default contructor
		}

		public RegistryHelper(Microsoft.Win32.RegistryKey key, string subkey)
		{
		}
		/// <summary>
		/// Takes explicit access rights; the two-argument overload leaves them unset.
		/// </summary>
		public RegistryHelper(Microsoft.Win32.RegistryKey key, string subkey, RegistryRights accessRights)
		{
		}

		/// <summary>
		/// Every member in this class returns a default: false, null or 0.
		/// </summary>
		public bool ShowError
		{
			get
			{
                return false;
			}
			set
			{
			}
		}

		public string SubKey
		{
            get
            {
                return null;
            }
            set
            {
            }
		}
		public Microsoft.Win32.RegistryKey BaseRegistryKey
		{
            get
            {
                return null;
            }
            set
            {
            }
		}
        /// <summary>
        /// reads a registry key.
        /// </summary>
        /// <param name="KeyName">name of the key</param>
        /// <returns></returns>
        public string Read(string KeyName)
        {
            return null;
        }
        /// <summary>
        /// Every call returns 0, whatever defaultValue is.
        /// </summary>
        public int ReadInt(string KeyName, int defaultValue)
        {
            return 0;
        }
        /// <summary>
        /// Write or create a new registry key.
        /// </summary>
        /// <param name="KeyName">name of the key</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public bool Write(string KeyName, object value)
        {
            return false;
        }
        private void ShowErrorMessage(Exception e, string Title)
        {
        }
        /// <summary>
        /// SetExistingInt and Write both return false on every call.
        /// </summary>
        public bool SetExistingInt(string KeyName, object value)
        {
            return false;
        }

        /// <summary>
        /// Delete a key from the registry.
        /// </summary>
        /// <param name="KeyName">Name of the key</param>
        public bool DeleteKey(string KeyName)
        {
            return false;
        }
        /// <summary>
        /// Delete a key and all its subkeys from the registry.
        /// </summary>
        public bool DeleteSubKeyTree()
        {
            return false;
        }
		/// <summary>
		/// Retrive the count of subkeys at the current key.
		/// </summary>
		/// <returns>the count of subkeys at the current key</returns>
		public int SubKeyCount()
		{
            return 0;
		}
		/// <summary>
		/// Retrive the count of values in a key.
		/// </summary>
		/// <returns>the count of values in a key</returns>
		public int ValueCount()
		{
            return 0;
		}
	}
}
