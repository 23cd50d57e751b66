using System.ComponentModel;
using System.Configuration;
using System.Reflection;

namespace ScreenCapture2.Preferences
{
    /// <summary>
    /// Configuration storage for user settings.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class SettingsSection : ConfigurationSection
    {
        #region General
        /// <summary>
        /// Folder in which files are to be created
        /// </summary>
        [ConfigurationProperty("OutputPath", DefaultValue = "")]
        public string OutputPath
        {
            // Every getter in this class returns the stored value, or the declared DefaultValue.
            get { return (string)this["OutputPath"]; }
            set { this["OutputPath"] = value; }
        }
        [ConfigurationProperty("ShowMsgWebServerActive", DefaultValue = true)]
        public bool ShowMsgWebServerActive
        {
            get { return (bool)this["ShowMsgWebServerActive"]; }
            set { this["ShowMsgWebServerActive"] = value; }
        }
        [ConfigurationProperty("ShowLegal", DefaultValue = true)]
        public bool ShowLegal
        {
            get { return (bool)this["ShowLegal"]; }
            set { this["ShowLegal"] = value; }
        }
        /// <summary>
        /// Not a ConfigurationProperty, so it is never stored in the config file.
        /// </summary>
        public static string ProductName
        {
            get { return Basics.Constants.ProgramConstants.ProductName; }
        }
        /// <summary>
        /// Image folder if e.g. the screen capturer is running, stored as relative path.
        /// </summary>
        [ConfigurationProperty("ImageFolder", DefaultValue = "")]
        public string ImageFolder
        {
            get { return (string)this["ImageFolder"]; }
            set { this["ImageFolder"] = value; }
        }
        [ConfigurationProperty("DataFolder", DefaultValue = "")]
        public string DataFolder
        {
            // DataFolder has no setter, so it can only be changed by editing the config file.
            get { return (string)this["DataFolder"]; }
        }
        [ConfigurationProperty("DocumentsFolder", DefaultValue = "")]
        public string DocumentsFolder
        {
            get { return (string)this["DocumentsFolder"]; }
        }
        /// <summary>
        /// Temporary folder, stored as relative path.
        /// </summary>
        [ConfigurationProperty("TemporaryFolder", DefaultValue = "Temp")]
        public string TemporaryFolder
        {
            get { return (string)this["TemporaryFolder"]; }
            set { this["TemporaryFolder"] = value; }
        }
        /// <summary>
        /// Logfiles folder, stored as relative path.
        /// </summary>
        [ConfigurationProperty("LogfilesFolder", DefaultValue = "Logs")]
        public string LogfilesFolder
        {
            get { return (string)this["LogfilesFolder"]; }
            set { this["LogfilesFolder"] = value; }
        }
        /// <summary>
        /// Amount of application starts since the last update has been installed. Used to check update server
        /// </summary>
        [ConfigurationProperty("StartsSinceLastUpdate", DefaultValue = 0L)]
        public long StartsSinceLastUpdate
        {
            get { return (long)this["StartsSinceLastUpdate"]; }
            set { this["StartsSinceLastUpdate"] = value; }
        }

        /// <summary>
        /// Versions string for update server. 
        /// </summary>
        [ConfigurationProperty("VersionString", DefaultValue = "1.00")]
        public string VersionString
        {
            get { return (string)this["VersionString"]; }
            set { this["VersionString"] = value; }
        }

        /// <summary>
        /// Verbosity level of the logger
        /// </summary>
        [ConfigurationProperty("LogLevel", DefaultValue = Utils.Log.Level.Debug)]
        public Utils.Log.Level LogLevel
        {
            get { return (Utils.Log.Level)this["LogLevel"]; }
            set { this["LogLevel"] = value; }
        }
        #endregion
        #region Axis
        /// <summary>
        /// Autocapture: fps if tolerance is ok
        /// </summary>
        [ConfigurationProperty("AutoFps", DefaultValue = "25.0")]
        public float AutoFps
        {
            get { return (float)this["AutoFps"]; }
            set { this["AutoFps"] = value; }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is SD
        /// </summary>
        [ConfigurationProperty("AutoFpsFull", DefaultValue = "25.0")]
        public float AutoFpsFull
        {
            get { return (float)this["AutoFpsFull"]; }
            set { this["AutoFpsFull"] = value; }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is HD
        /// </summary>
        [ConfigurationProperty("AutoFpsApp", DefaultValue = "25.0")]
        public float AutoFpsApp
        {
            get { return (float)this["AutoFpsApp"]; }
            set { this["AutoFpsApp"] = value; }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is Upload
        /// </summary>
        [ConfigurationProperty("AutoFpsWeb", DefaultValue = "25.0")]
        public float AutoFpsWeb
        {
            get { return (float)this["AutoFpsWeb"]; }
            set { this["AutoFpsWeb"] = value; }
        }
        /// <summary>
        /// Autocapture: crop mode of the window
        /// </summary>
        [ConfigurationProperty("AutoCropMode", DefaultValue = "0")]
        public int AutoCropMode
        {
            get { return (int)this["AutoCropMode"]; }
            set { this["AutoCropMode"] = value; }
        }
        /// <summary>
        /// Video file output mode Approval (fullscreen mode)
        /// </summary>
        [ConfigurationProperty("CropModeApp", DefaultValue = "1")]
        public int CropModeApp
        {
            get { return (int)this["CropModeApp"]; }
            set { this["CropModeApp"] = value; }
        }
        /// <summary>
        /// Autoshutdown
        /// </summary>
        [ConfigurationProperty("AutoShutdown", DefaultValue = "false")]
        public bool AutoShutdown
        {
            get { return (bool)this["AutoShutdown"]; }
            set { this["AutoShutdown"] = value; }
        }
        /// <summary>
        /// Stop time for auto stop
        /// </summary>
        [ConfigurationProperty("AutoStopTime", DefaultValue = "00:00:00")]
        public string AutoStopTime
        {
            get { return (string)this["AutoStopTime"]; }
            set { this["AutoStopTime"] = value; }
        }

        /// <summary>
        /// 0 source resolution, 1 auto Sd/HD, 2 Allways SD, 3 Allways 720p,4 Allways 1080i
        /// </summary>
        [ConfigurationProperty("OutputResMode", DefaultValue = "1")]
        public int OutputResMode
        {
            get { return (int)this["OutputResMode"]; }
            set { this["OutputResMode"] = value; }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeFull", DefaultValue = "2")]
        public int OutputResModeFull
        {
            get { return (int)this["OutputResModeFull"]; }
            set { this["OutputResModeFull"] = value; }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeApp", DefaultValue = "2")]
        public int OutputResModeApp
        {
            get { return (int)this["OutputResModeApp"]; }
            set { this["OutputResModeApp"] = value; }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeWeb", DefaultValue = "0")]
        public int OutputResModeWeb
        {
            get { return (int)this["OutputResModeWeb"]; }
            set { this["OutputResModeWeb"] = value; }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateMode", DefaultValue = "0")]
        public int OutputBitrateMode
        {
            get { return (int)this["OutputBitrateMode"]; }
            set { this["OutputBitrateMode"] = value; }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeFull", DefaultValue = "0")]
        public int OutputBitrateModeFull
        {
            get { return (int)this["OutputBitrateModeFull"]; }
            set { this["OutputBitrateModeFull"] = value; }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeApp", DefaultValue = "0")]
        public int OutputBitrateModeApp
        {
            get { return (int)this["OutputBitrateModeApp"]; }
            set { this["OutputBitrateModeApp"] = value; }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeWeb", DefaultValue = "0")]
        public int OutputBitrateModeWeb
        {
            get { return (int)this["OutputBitrateModeWeb"]; }
            set { this["OutputBitrateModeWeb"] = value; }
        }
        /// <summary>
        /// Action after capture: 0 nothing, 1 open mediafile
        /// </summary>
        [ConfigurationProperty("ActionAfterStop", DefaultValue = "1")]
        public int ActionAfterStop
        {
            get { return (int)this["ActionAfterStop"]; }
            set { this["ActionAfterStop"] = value; }
        }
        /// <summary>
        /// The "Web", "App" and "Full" suffixes follow the same naming as the AutoFps and
        /// OutputResMode settings.
        /// </summary>
        [ConfigurationProperty("UseTwoPassWeb", DefaultValue = "true")]
        public bool UseTwoPassWeb
        {
            get { return (bool)this["UseTwoPassWeb"]; }
            set { this["UseTwoPassWeb"] = value; }
        }
        [ConfigurationProperty("UseTwoPassApp", DefaultValue = "true")]
        public bool UseTwoPassApp
        {
            get { return (bool)this["UseTwoPassApp"]; }
            set { this["UseTwoPassApp"] = value; }
        }
        [ConfigurationProperty("UseTwoPassFull", DefaultValue = "true")]
        public bool UseTwoPassFull
        {
            get { return (bool)this["UseTwoPassFull"]; }
            set { this["UseTwoPassFull"] = value; }
        }
        /// <summary>
        /// Ask for title and description
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDesc", DefaultValue = "false")]
        public bool AskForTitelAndDesc
        {
            get { return (bool)this["AskForTitelAndDesc"]; }
            set { this["AskForTitelAndDesc"] = value; }
        }
        /// <summary>
        /// The last title and description entered for a recording
        /// </summary>
        [ConfigurationProperty("RecordTitle", DefaultValue = "")]
        public string RecordTitle
        {
            get { return (string)this["RecordTitle"]; }
            set { this["RecordTitle"] = value; }
        }
        [ConfigurationProperty("RecordDesc", DefaultValue = "")]
        public string RecordDesc
        {
            get { return (string)this["RecordDesc"]; }
            set { this["RecordDesc"] = value; }
        }
        /// <summary>
        /// Ask for title and description for approval recordings
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDescApp", DefaultValue = "true")]
        public bool AskForTitelAndDescApp
        {
            get { return (bool)this["AskForTitelAndDescApp"]; }
            set { this["AskForTitelAndDescApp"] = value; }
        }
        /// <summary>
        /// Ask for title and description
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDescWeb", DefaultValue = "false")]
        public bool AskForTitelAndDescWeb
        {
            get { return (bool)this["AskForTitelAndDescWeb"]; }
            set { this["AskForTitelAndDescWeb"] = value; }
        }
        #endregion
        #region Client
        /// <summary>
        /// MediaInfoUrl and SupportUrl are relative paths, presumably joined onto this base, which
        /// ends in a slash.
        /// </summary>
        [ConfigurationProperty("BaseUrl", DefaultValue = "http://www.vendor.example/prog/")]
        public string BaseUrl
        {
            get { return (string)this["BaseUrl"]; }
        }
        [ConfigurationProperty("MediaInfoUrl", DefaultValue = "mediaInfo/v05/MediaInfo.php")]
        public string MediaInfoUrl
        {
            get { return (string)this["MediaInfoUrl"]; }
        }
        [ConfigurationProperty("SupportUrl", DefaultValue = "support/v05/Support.php")]
        public string SupportUrl
        {
            get { return (string)this["SupportUrl"]; }
        }
        /// <summary>
        /// Timeout for web requests in ms
        /// </summary>
        [ConfigurationProperty("InternetTimeout", DefaultValue = 30000)]
        public int InternetTimeout
        {
            get { return (int)this["InternetTimeout"]; }
            set { this["InternetTimeout"] = value; }
        }
        /// <summary>
        /// Define if proxy use or not
        /// </summary>
        [ConfigurationProperty("ProxyUse", DefaultValue = false)]
        public bool ProxyUse
        {
            get { return (bool)this["ProxyUse"]; }
            set { this["ProxyUse"] = value; }
        }
        /// <summary>
        /// Url to proxy
        /// </summary>
        [ConfigurationProperty("ProxyUrl", DefaultValue = "")]
        public string ProxyUrl
        {
            get { return (string)this["ProxyUrl"]; }
            set { this["ProxyUrl"] = value; }
        }
        /// <summary>
        /// Port of proxy
        /// </summary>
        [ConfigurationProperty("ProxyPort", DefaultValue = 80)]
        public int ProxyPort
        {
            get { return (int)this["ProxyPort"]; }
            set { this["ProxyPort"] = value; }
        }
        /// <summary>
        /// Username for proxy if needed
        /// </summary>
        [ConfigurationProperty("ProxyUser", DefaultValue = "")]
        public string ProxyUser
        {
            get { return (string)this["ProxyUser"]; }
            set { this["ProxyUser"] = value; }
        }
        /// <summary>
        /// Password for proxy if needed
        /// </summary>
        [ConfigurationProperty("ProxyPw", DefaultValue = "")]
        public string ProxyPw
        {
            get { return (string)this["ProxyPw"]; }
            set { this["ProxyPw"] = value; }
        }
        /// <summary>
        /// Use ping on Web API status check
        /// </summary>
        [ConfigurationProperty("UsePing", DefaultValue = "True")]
        public bool UsePing
        {
            get { return (bool)this["UsePing"]; }
            set { this["UsePing"] = value; }
        }
        [ConfigurationProperty("DontShowMoveLicenceMsg", DefaultValue = false)]
        public bool DontShowMoveLicenceMsg
        {
            get { return (bool)this["DontShowMoveLicenceMsg"]; }
            set { this["DontShowMoveLicenceMsg"] = value; }
        }
        #endregion
    }
}
