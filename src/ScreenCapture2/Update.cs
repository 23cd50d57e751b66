using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DVR.Basics;
using ScreenCapture2.Preferences;

namespace ScreenCapture2
{
    /// <summary>
    /// Asks the server for the newest version and shows it beside VersionString, with the way to
    /// its download. The server answers the newest version on its first line and the id of its
    /// download on the second.
    /// </summary>
    public class Update : Form
    {
        private readonly Label lblState = new Label();
        private readonly LinkLabel linkDownload = new LinkLabel();
        private readonly Button butClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
        private readonly bool silent;

        /// <summary>
        /// silent: the check at start, which shows the form only when there is a newer version.
        /// </summary>
        public Update(bool silent)
        {
            this.silent = silent;
            Text = "Update";
            ClientSize = new Size(360, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            lblState.SetBounds(12, 12, 336, 36);
            linkDownload.SetBounds(12, 54, 336, 24);
            linkDownload.Visible = false;
            linkDownload.LinkClicked += (s, e) => Process.Start("explorer.exe", "\"" + linkDownload.Tag + "\"");
            butClose.SetBounds(273, 86, 75, 26);
            CancelButton = butClose;
            Controls.Add(butClose);
            Controls.Add(lblState);
            Controls.Add(linkDownload);
        }

        /// <summary>
        /// True when the server names a newer version than this one.
        /// </summary>
        public bool NewVersionAvailable { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SettingsPreferences settings = SettingsPreferences.Current;
            try
            {
                string[] answer;
                using (TimeoutWebClient client = new TimeoutWebClient())
                {
                    client.TimeOut = settings.Services.InternetTimeout;
                    client.Proxy = Utils.Util.GetProxy();
                    client.QueryString.Add("product", SettingsSection.ProductName);
                    client.QueryString.Add("version", settings.VersionString);
                    answer = client.DownloadString(settings.Services.BaseUrl + settings.Services.MediaInfoUrl).Split('\n');
                }
                string newest = answer[0].Trim();
                NewVersionAvailable = Version.Parse(newest) > Version.Parse(settings.VersionString);
                if (NewVersionAvailable)
                {
                    lblState.Text = string.Format("Version {0} is available (installed: {1}).", newest, settings.VersionString);
                    linkDownload.Tag = Utils.Util.GetDirectlink(true, int.Parse(answer[1].Trim(), CultureInfo.InvariantCulture));
                    linkDownload.Text = (string)linkDownload.Tag;
                    linkDownload.Visible = true;
                }
                else
                    lblState.Text = string.Format("ScreenCapture2 {0} is up to date.", settings.VersionString);
            }
            catch (Exception ex)
            {
                Utils.Log.Write(Utils.Log.Level.Error, "Update check failed: " + ex.Message);
                lblState.Text = "The update server gave no answer: " + ex.Message;
            }
            if (silent && !NewVersionAvailable)
                BeginInvoke(new Action(Close));
        }
    }
}
