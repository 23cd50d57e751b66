/*
 * Keeps three boolean user settings on ApplicationSettingsBase, shared through one synchronized
 * instance. Each property stores its value under its own name as key, and the attribute's text is
 * the default until a value is saved.
 */
using System.Configuration;

namespace ScreenCapture2
{
    /// <summary>
    /// The program's user settings.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True by default, which the main-window test sees as the window starting on top.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool allwaysOnTop
        {
            get { return (bool)this["allwaysOnTop"]; }
            set { this["allwaysOnTop"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool F_ENC_UseAC3
        {
            get { return (bool)this["F_ENC_UseAC3"]; }
            set { this["F_ENC_UseAC3"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool T_UseWAVExtract
        {
            get { return (bool)this["T_UseWAVExtract"]; }
            set { this["T_UseWAVExtract"] = value; }
        }
    }
}
