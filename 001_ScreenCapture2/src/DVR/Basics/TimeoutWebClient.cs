using System;
using System.Net;

namespace DVR.Basics
{
    /// <summary>
    /// Timeout funktion für Websites
    /// </summary>
    public class TimeoutWebClient : WebClient
    {
        /// <summary>
        /// Backing field for TimeOut; the getter returns 0 and the setter discards the value, so
        /// this field is never read.
        /// </summary>
        private int _timeOut;

        public int TimeOut
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// Returns null on every call.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            return null;
        }
    }
}
