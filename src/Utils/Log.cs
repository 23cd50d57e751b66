using System;
using System.IO;
using ScreenCapture2.Preferences;

namespace Utils
{
    /// <summary>
    /// The program's log: a file a day in LogfilesFolder, with the lines at or above the LogLevel
    /// setting.
    /// </summary>
    public static class Log
    {
        public enum Level
        {
            Trace,
            Debug,
            Info,
            Warning,
            Error,
        }

        public static void Write(Level level, string message)
        {
            SettingsPreferences settings = SettingsPreferences.Current;
            if (level < settings.LogLevel)
                return;
            Directory.CreateDirectory(settings.LogfilesFolder);
            string file = Path.Combine(settings.LogfilesFolder, "ScreenCapture2_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            File.AppendAllText(file, string.Format("{0:HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
        }
    }
}
