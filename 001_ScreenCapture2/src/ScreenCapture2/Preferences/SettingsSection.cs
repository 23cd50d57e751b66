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
            // Every getter in this class returns a default and every setter discards its value, so
            // none of the declared DefaultValues is ever returned.
            get { return null; }
            set { }
        }
        [ConfigurationProperty("ShowMsgWebServerActive", DefaultValue = true)]
        public bool ShowMsgWebServerActive
        {
            get { return false; }
            set { }
        }
        [ConfigurationProperty("ShowLegal", DefaultValue = true)]
        public bool ShowLegal
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Not a ConfigurationProperty, so it is never stored in the config file.
        /// </summary>
        public static string ProductName
        {
            get { return null; }
        }
        /// <summary>
        /// Image folder if e.g. the screen capturer is running, stored as relative path.
        /// </summary>
        [ConfigurationProperty("ImageFolder", DefaultValue = "")]
        public string ImageFolder
        {
            get { return null; }
            set { }
        }
        [ConfigurationProperty("DataFolder", DefaultValue = "")]
        public string DataFolder
        {
            // DataFolder has no setter, so it can only be changed by editing the config file.
            get { return null; }
        }
        [ConfigurationProperty("DocumentsFolder", DefaultValue = "")]
        public string DocumentsFolder
        {
            get { return null; }
        }
        /// <summary>
        /// Temporary folder, stored as relative path.
        /// </summary>
        [ConfigurationProperty("TemporaryFolder")]
        public string TemporaryFolder
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Logfiles folder, stored as relative path.
        /// </summary>
        [ConfigurationProperty("LogfilesFolder")]
        public string LogfilesFolder
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Amount of application starts since the last update has been installed. Used to check update server
        /// </summary>
        [ConfigurationProperty("StartsSinceLastUpdate", DefaultValue = 0L)]
        public long StartsSinceLastUpdate
        {
            get { return 0L; }
            set { }
        }

        /// <summary>
        /// Versions string for update server. 
        /// </summary>
        [ConfigurationProperty("VersionString", DefaultValue = "1.00")]
        public string VersionString
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Verbosity level of the logger
        /// </summary>
        [ConfigurationProperty("LogLevel", DefaultValue = Utils.Log.Level.Debug)]
        public Utils.Log.Level LogLevel
        {
            get { return Utils.Log.Level.Trace; }
            set { }
        }
        #endregion
        #region Axis
        /// <summary>
        /// Autocapture: fps if tolerance is ok
        /// </summary>
        [ConfigurationProperty("AutoFps", DefaultValue = "25.0")]
        public float AutoFps
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is SD
        /// </summary>
        [ConfigurationProperty("AutoFpsFull", DefaultValue = "25.0")]
        public float AutoFpsFull
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is HD
        /// </summary>
        [ConfigurationProperty("AutoFpsApp", DefaultValue = "25.0")]
        public float AutoFpsApp
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Autocapture: fps if tolerance is Upload
        /// </summary>
        [ConfigurationProperty("AutoFpsWeb", DefaultValue = "25.0")]
        public float AutoFpsWeb
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Autocapture: crop mode of the window
        /// </summary>
        [ConfigurationProperty("AutoCropMode", DefaultValue = "0")]
        public int AutoCropMode
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Video file output mode Approval (fullscreen mode)
        /// </summary>
        [ConfigurationProperty("CropModeApp", DefaultValue = "1")]
        public int CropModeApp
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Autoshutdown
        /// </summary>
        [ConfigurationProperty("AutoShutdown", DefaultValue = "false")]
        public bool AutoShutdown
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Stop time for auto stop
        /// </summary>
        [ConfigurationProperty("AutoStopTime", DefaultValue = "00:00:00")]
        public string AutoStopTime
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// 0 source resolution, 1 auto Sd/HD, 2 Allways SD, 3 Allways 720p,4 Allways 1080i
        /// </summary>
        [ConfigurationProperty("OutputResMode", DefaultValue = "1")]
        public int OutputResMode
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeFull", DefaultValue = "2")]
        public int OutputResModeFull
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeApp", DefaultValue = "2")]
        public int OutputResModeApp
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// 0 SD , 1 HD 720p, 2 HD 1080i (source resolution)
        /// </summary>
        [ConfigurationProperty("OutputResModeWeb", DefaultValue = "0")]
        public int OutputResModeWeb
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateMode", DefaultValue = "0")]
        public int OutputBitrateMode
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeFull", DefaultValue = "0")]
        public int OutputBitrateModeFull
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeApp", DefaultValue = "0")]
        public int OutputBitrateModeApp
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Bitrate mode (0 automatic)
        /// </summary>
        [ConfigurationProperty("OutputBitrateModeWeb", DefaultValue = "0")]
        public int OutputBitrateModeWeb
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Action after capture: 0 nothing, 1 open mediafile
        /// </summary>
        [ConfigurationProperty("ActionAfterStop", DefaultValue = "1")]
        public int ActionAfterStop
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// The "Web", "App" and "Full" suffixes follow the same naming as the AutoFps and
        /// OutputResMode settings.
        /// </summary>
        [ConfigurationProperty("UseTwoPassWeb", DefaultValue = "true")]
        public bool UseTwoPassWeb
        {
            get { return false; }
            set { }
        }
        [ConfigurationProperty("UseTwoPassApp", DefaultValue = "true")]
        public bool UseTwoPassApp
        {
            get { return false; }
            set { }
        }
        [ConfigurationProperty("UseTwoPassFull", DefaultValue = "true")]
        public bool UseTwoPassFull
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Ask for title and description
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDesc", DefaultValue = "false")]
        public bool AskForTitelAndDesc
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Ask for title and description for approval recordings
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDescApp", DefaultValue = "true")]
        public bool AskForTitelAndDescApp
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Ask for title and description
        /// </summary>
        [ConfigurationProperty("AskForTitelAndDescWeb", DefaultValue = "false")]
        public bool AskForTitelAndDescWeb
        {
            get { return false; }
            set { }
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
            get { return null; }
        }
        [ConfigurationProperty("MediaInfoUrl", DefaultValue = "mediaInfo/v05/MediaInfo.php")]
        public string MediaInfoUrl
        {
            get { return null; }
        }
        [ConfigurationProperty("SupportUrl", DefaultValue = "support/v05/Support.php")]
        public string SupportUrl
        {
            get { return null; }
        }
        /// <summary>
        /// Timeout for web requests in ms
        /// </summary>
        [ConfigurationProperty("InternetTimeout", DefaultValue = 30000)]
        public int InternetTimeout
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Define if proxy use or not
        /// </summary>
        [ConfigurationProperty("ProxyUse", DefaultValue = false)]
        public bool ProxyUse
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Url to proxy
        /// </summary>
        [ConfigurationProperty("ProxyUrl", DefaultValue = "")]
        public string ProxyUrl
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Port of proxy
        /// </summary>
        [ConfigurationProperty("ProxyPort", DefaultValue = 80)]
        public int ProxyPort
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Username for proxy if needed
        /// </summary>
        [ConfigurationProperty("ProxyUser", DefaultValue = "")]
        public string ProxyUser
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Password for proxy if needed
        /// </summary>
        [ConfigurationProperty("ProxyPw", DefaultValue = "")]
        public string ProxyPw
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Use ping on Web API status check
        /// </summary>
        [ConfigurationProperty("UsePing", DefaultValue = "True")]
        public bool UsePing
        {
            get { return false; }
            set { }
        }
        #endregion
    }
}
