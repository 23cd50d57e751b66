using System.Configuration;

namespace ScreenCapture2.Preferences
{
    /// <summary>
    /// Base of the preference classes: each keeps its section in the program's configuration file.
    /// </summary>
    public class Preferences
    {
        static Configuration configuration;
        static SettingsPreferences current;

        /// <summary>
        /// The program's settings, read from the configuration file at first use.
        /// </summary>
        public static SettingsPreferences Current
        {
            get { return current ?? (current = new SettingsPreferences()); }
        }

        /// <summary>
        /// The section of that name, added to the configuration when the file has none yet.
        /// </summary>
        internal static T LoadSection<T>(string name) where T : ConfigurationSection, new()
        {
            if (configuration == null)
                configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            T section = configuration.GetSection(name) as T;
            if (section == null)
            {
                section = new T();
                configuration.Sections.Add(name, section);
            }
            return section;
        }

        public void Save()
        {
            configuration.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Drops what was changed and not saved: the next use reads the file again.
        /// </summary>
        public static void Reload()
        {
            configuration = null;
            current = null;
        }
    }
}
