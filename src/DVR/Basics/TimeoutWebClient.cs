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
        /// Backing field for TimeOut, in milliseconds; GetWebRequest applies it.
        /// </summary>
        private int _timeOut;

        public int TimeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        /// <summary>
        /// The request with TimeOut applied (when it is above 0).
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            if (_timeOut > 0)
                request.Timeout = _timeOut;
            return request;
        }
    }
}
