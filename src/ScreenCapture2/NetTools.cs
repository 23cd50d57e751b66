using System;
using System.Net.NetworkInformation;
using DVR.Basics;
using ScreenCapture2.Preferences;

namespace ScreenCapture2
{
    /// <summary>
    /// Checks that the vendor's server can be reached.
    /// </summary>
    public static class NetTools
    {
        /// <summary>
        /// Tries the server MaxConnectionLoops times (a ping when UsePing, else a request); when
        /// the main server fails, BaseUrl is switched to the backup server and that is tried.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            SettingsPreferences.ServiceUrls urls = SettingsPreferences.Current.Services;
            for (int i = 0; i < urls.MaxConnectionLoops; i++)
                if (Reachable(urls))
                    return true;
            if (urls.BWs != 0)
                return false;
            urls.BWs = 1;
            return IsInternetAvailable();
        }

        private static bool Reachable(SettingsPreferences.ServiceUrls urls)
        {
            try
            {
                Uri uri = new Uri(urls.BaseUrl);
                if (urls.UsePing)
                    using (Ping ping = new Ping())
                        return ping.Send(uri.Host, urls.InternetTimeout).Status == IPStatus.Success;
                using (TimeoutWebClient client = new TimeoutWebClient())
                {
                    client.TimeOut = urls.InternetTimeout;
                    client.Proxy = Utils.Util.GetProxy();
                    client.DownloadString(uri);
                    return true;
                }
            }
            catch (Exception e)
            {
                Utils.Log.Write(Utils.Log.Level.Warning, "Server not reached: " + e.Message);
                return false;
            }
        }
    }
}
