using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Windows.Forms;
using Microsoft.Win32;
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
			_baseRegistryKey = key;
			_subKey = subkey;
		}
		/// <summary>
		/// Takes explicit access rights; the two-argument overload leaves them unset.
		/// </summary>
		public RegistryHelper(Microsoft.Win32.RegistryKey key, string subkey, RegistryRights accessRights)
			: this(key, subkey)
		{
			_accessRights = accessRights;
		}

		/// <summary>
		/// When true, a failure is shown to the user in a message box.
		/// </summary>
		public bool ShowError
		{
			get
			{
                return _showError;
			}
			set
			{
				_showError = value;
			}
		}

		public string SubKey
		{
            get
            {
                return _subKey;
            }
            set
            {
                _subKey = value;
            }
		}
		public Microsoft.Win32.RegistryKey BaseRegistryKey
		{
            get
            {
                return _baseRegistryKey;
            }
            set
            {
                _baseRegistryKey = value;
            }
		}
        /// <summary>
        /// The subkey, opened with the access rights given (for reading when none were).
        /// </summary>
        private RegistryKey OpenSubKey()
        {
            return _accessRights == 0 ? _baseRegistryKey.OpenSubKey(_subKey) : _baseRegistryKey.OpenSubKey(_subKey, _accessRights);
        }
        /// <summary>
        /// reads a registry key.
        /// </summary>
        /// <param name="KeyName">name of the key</param>
        /// <returns></returns>
        public string Read(string KeyName)
        {
            try
            {
                using (RegistryKey key = OpenSubKey())
                {
                    object value = key == null ? null : key.GetValue(KeyName);
                    return value == null ? null : value.ToString();
                }
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Reading registry " + KeyName);
            }
            return null;
        }
        /// <summary>
        /// Returns defaultValue when the value is missing or no number.
        /// </summary>
        public int ReadInt(string KeyName, int defaultValue)
        {
            int value;
            return int.TryParse(Read(KeyName), out value) ? value : defaultValue;
        }
        /// <summary>
        /// Write or create a new registry key.
        /// </summary>
        /// <param name="KeyName">name of the key</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public bool Write(string KeyName, object value)
        {
            try
            {
                using (RegistryKey key = _baseRegistryKey.CreateSubKey(_subKey))
                    key.SetValue(KeyName, value);
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Writing registry " + KeyName);
            }
            return false;
        }
        private void ShowErrorMessage(Exception e, string Title)
        {
            if (_showError)
                MessageBox.Show(e.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Sets a value that exists already to a 4-byte integer, through the advapi32 functions;
        /// false when the value does not exist or the call fails.
        /// </summary>
        public bool SetExistingInt(string KeyName, object value)
        {
            IntPtr handle;
            int data = Convert.ToInt32(value);
            uint hive = _baseRegistryKey.Name == "HKEY_LOCAL_MACHINE" ? 0x80000002u : _baseRegistryKey.Name == "HKEY_CLASSES_ROOT" ? 0x80000000u : 0x80000001u;
            if (Read(KeyName) != null && RegCreateKey(hive, _subKey, out handle) == 0)
            {
                int result = RegSetValueEx(handle, KeyName, IntPtr.Zero, RegistryValueKind.DWord, ref data, 4);
                RegCloseKey(handle);
                return result == 0;
            }
            return false;
        }

        /// <summary>
        /// Delete a key from the registry.
        /// </summary>
        /// <param name="KeyName">Name of the key</param>
        public bool DeleteKey(string KeyName)
        {
            try
            {
                using (RegistryKey key = _baseRegistryKey.OpenSubKey(_subKey, true))
                    key.DeleteValue(KeyName);
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Deleting registry " + KeyName);
            }
            return false;
        }
        /// <summary>
        /// Delete a key and all its subkeys from the registry.
        /// </summary>
        public bool DeleteSubKeyTree()
        {
            try
            {
                _baseRegistryKey.DeleteSubKeyTree(_subKey);
                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Deleting registry " + _subKey);
            }
            return false;
        }
		/// <summary>
		/// Retrive the count of subkeys at the current key.
		/// </summary>
		/// <returns>the count of subkeys at the current key</returns>
		public int SubKeyCount()
		{
            try
            {
                using (RegistryKey key = OpenSubKey())
                    if (key != null)
                        return key.SubKeyCount;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Retriving subkeys of " + _subKey);
            }
            return 0;
		}
		/// <summary>
		/// Retrive the count of values in a key.
		/// </summary>
		/// <returns>the count of values in a key</returns>
		public int ValueCount()
		{
            try
            {
                using (RegistryKey key = OpenSubKey())
                    if (key != null)
                        return key.ValueCount;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "Retriving keys of " + _subKey);
            }
            return 0;
		}
	}
}
