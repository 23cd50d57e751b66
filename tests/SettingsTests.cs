/*
 * Checks that settings written by Save are still there after Preferences.Reload, then saves the
 * output path and capture resolution again so later tests start from them.
 */
using System;
using System.IO;
using ScreenCapture2.Preferences;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAfterARestart()
        {
            SettingsPreferences settings = UiHost.Settings();
            // Kept for restoring at the end, because "Videos" below is a relative path that comes
            // back joined to the program's base directory.
            string output = settings.OutputPath;
            settings.OutputPath = "Videos";
            settings.CaptureRes = CaptureRes.Allways720p;
            settings.AutoFps = 12.5f;
            settings.Services.ProxyPort = 3128;
            settings.Save();
            Preferences.Reload();
            // Current is fetched again after Reload, so the checks read the reloaded values and
            // not the object just edited.
            settings = UiHost.Settings();
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Videos"), settings.OutputPath);
            Assert.Equal(CaptureRes.Allways720p, settings.CaptureRes);
            Assert.Equal(12.5f, settings.AutoFps);
            Assert.Equal(3128, settings.Services.ProxyPort);
            Assert.StartsWith(Path.GetTempPath(), settings.TempSupportRequestFolder);
            settings.OutputPath = output;
            settings.CaptureRes = CaptureRes.CaptureInSourceRes;
            settings.Save();
        }
    }
}
