/*
 * Starts a local Python HTTP server per test, on a free loopback port and with a folder of its
 * own. UseServer points BaseUrl at that server. The tests cover the update check, the fallback to
 * the backup server, the proxy, the log upload and the help pages. Disposing a server before a
 * call leaves nothing answering at BaseUrl. Browser's page rewrite and address-box handler are
 * reached by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ScreenCapture2;
using ScreenCapture2.Preferences;
using Xunit;

namespace Tests
{
    /// <summary>The vendor's server stand-in, on a free port of 127.0.0.1, with a folder of its own.</summary>
    sealed class VendorServer : IDisposable
    {
        public readonly int Port;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "sc2-vendor-" + Guid.NewGuid().ToString("N"));
        Process process;

        public VendorServer(string newest)
        {
            // Binding port 0 lets the system pick a free port, which is read and then released for
            // the server.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory(Folder);
            // The update check is answered from this file: the newest version, and 7 as the
            // download id that the update link carries.
            File.WriteAllText(Path.Combine(Folder, "versions.txt"), "ScreenCapture2 " + newest + " 7\n");
            // The script path is relative to the tests' working folder.
            process = Process.Start(new ProcessStartInfo("python3", string.Format("../../stubs/vendor_server/vendor_server.py {0} \"{1}\"", Port, Folder)) { UseShellExecute = false });
            // Waits up to 10 s until a TCP connection succeeds.
            UiHost.WaitFor(() => { try { using (new TcpClient("127.0.0.1", Port)) return true; } catch (SocketException) { return false; } }, 10000, "the server");
        }

        public string Log()
        {
            return File.ReadAllText(Path.Combine(Folder, "server.log"));
        }

        public void Dispose()
        {
            // Only a running process is killed; WaitForExit then makes sure it has ended.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }

    public class NetworkTests
    {
        readonly UiHost ui = UiHost.Get();
        readonly SettingsPreferences settings = UiHost.Settings();

        void UseServer(VendorServer server)
        {
            UiHost.SetConfig("BaseUrl", "http://127.0.0.1:" + server.Port + "/prog/");
            // With ping off, NetTools makes an HTTP request, which the local server can answer.
            // BWs 0 keeps the switch to the backup server open, since NetTools switches only while
            // BWs is 0.
            settings.Services.UsePing = false;
            settings.Services.BWs = 0;
        }

        /// <summary>Whether the Update form found a newer version, and its texts.</summary>
        Tuple<bool, string> CheckForUpdate()
        {
            // Show runs OnLoad, and so the whole check, before NewVersionAvailable and the control
            // texts are read.
            return ui.Run(() =>
            {
                using (Update u = new Update(false))
                {
                    u.Show();
                    return Tuple.Create(u.NewVersionAvailable, string.Join(" ", u.Controls.Cast<Control>().Select(c => c.Text)));
                }
            });
        }

        [Fact]
        public void UpdateShowsTheNewerVersionOrThatItIsUpToDate()
        {
            // The server first answers 1.10, whose minor part 10 makes it newer; the rewritten
            // file below answers 1.00, which is not newer.
            using (VendorServer server = new VendorServer("1.10"))
            {
                UseServer(server);
                Tuple<bool, string> update = CheckForUpdate();
                Assert.True(update.Item1);
                // The link is BaseUrl plus download.php with the id 7 from versions.txt.
                Assert.Contains("http://127.0.0.1:" + server.Port + "/prog/download.php?id=7", update.Item2);
                File.WriteAllText(Path.Combine(server.Folder, "versions.txt"), "ScreenCapture2 1.00 7\n");
                update = CheckForUpdate();
                Assert.False(update.Item1);
                Assert.Contains("up to date", update.Item2);
            }
        }

        [Fact]
        public void WithoutTheServerTheWarningShowsAndTheBackupIsTried()
        {
            // The server is gone again before the click, so every try at BaseUrl fails.
            using (VendorServer server = new VendorServer("1.10"))
                UseServer(server);
            ui.Call("updateToolStripMenuItem_Click", true);
            Assert.Contains("No connection to the update server", ui.CloseMessageBox());
            // After MaxConnectionLoops failures, NetTools set BWs to 1 and BaseUrl to the backup
            // address, then stopped when that failed too.
            Assert.Equal(1, settings.Services.BWs);
            Assert.Equal(settings.Services.BackupServerBaseUrl, settings.Services.BaseUrl);
            settings.Services.BWs = 0;
        }

        [Fact]
        public void ProxyFromTheSettingsIsUsed()
        {
            // The proxy stand-in answers itself, so the vendor's own address is never reached (and a
            // loopback address would bypass any proxy).
            using (VendorServer proxy = new VendorServer("1.10"))
            {
                UseServer(proxy);
                // A host name that only the proxy answers for.
                UiHost.SetConfig("BaseUrl", "http://www.vendor.example/prog/");
                settings.Services.ProxyUse = true;
                settings.Services.ProxyUrl = "127.0.0.1";
                settings.Services.ProxyPort = proxy.Port;
                try
                {
                    Assert.True(CheckForUpdate().Item1);
                    // Through a proxy the request line carries the full address, which the server
                    // logs with "proxy" in front.
                    Assert.Contains("proxy \"GET http://www.vendor.example/prog/mediaInfo", proxy.Log());
                }
                finally
                {
                    // Off again whatever the outcome.
                    settings.Services.ProxyUse = false;
                }
            }
        }

        [Fact]
        public void SupportLogsAreSentOrTheFailureIsTold()
        {
            // Writes a line so that today's log file exists to be sent.
            Utils.Log.Write(Utils.Log.Level.Error, "a line for the support");
            using (VendorServer server = new VendorServer("1.10"))
            {
                UseServer(server);
                ui.Call("supLogsToolStripMenuItem_Click", true);
                Assert.Contains("were sent", ui.CloseMessageBox());
                // Exactly one upload, a zip holding a log file named the way Log.Write names them.
                string zip = Directory.GetFiles(Path.Combine(server.Folder, "uploads")).Single();
                using (var archive = System.IO.Compression.ZipFile.OpenRead(zip))
                    Assert.Contains(archive.Entries, e => e.Name.StartsWith("ScreenCapture2_"));
            }
            // The same call with the server stopped must report the failure.
            ui.Call("supLogsToolStripMenuItem_Click", true);
            Assert.Contains("could not be sent", ui.CloseMessageBox());
        }

        [Fact]
        public void HelpLinksGoToTheOpenerAndSupportVideosToTheBrowser()
        {
            // The server stops at once; only the BaseUrl set from it matters here.
            using (VendorServer server = new VendorServer("1.10"))
                UseServer(server);
            string record = Environment.GetEnvironmentVariable("SC2_STUB_RECORD");
            File.WriteAllText(record, "");
            ui.Call("manualToolStripMenuItem_Click");
            // The manual goes to an outside opener, which shows up in the record file.
            UiHost.WaitFor(() => File.ReadAllText(record).Contains("/prog/page.php?id=1"), 5000, "the opener");
            ui.Call("supVidToolStripMenuItem_Click");
            Form browser = ui.WaitForDialog(f => f is Browser);
            // The first child of the first control holds the address.
            Assert.EndsWith("/prog/page.php?id=2", ui.Run(() => browser.Controls[0].Controls[0].Text));
            // Enter again in the address box: the page rewrite stays a single handler.
            MethodInfo enter = typeof(Browser).GetMethod("TB_url_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            // Runs TB_url_KeyDown with Enter, then takes the private webBrowser field.
            WebBrowser web = ui.Run(() => { enter.Invoke(browser, new object[] { null, new KeyEventArgs(Keys.Enter) }); return (WebBrowser)typeof(Browser).GetField("webBrowser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser); });
            // After the second Enter, the backing delegate of DocumentCompleted has to hold one
            // handler.
            Assert.Single(((Delegate)typeof(WebBrowser).GetField("DocumentCompleted", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web)).GetInvocationList());
            ui.Run(() => browser.Close());
        }

        [Fact]
        public void PageRewriteHidesTheBodyAndDisableStylesRemovesWhatEachFlagNames()
        {
            const string page = "<html><head><style>h1{color:red}</style><link rel=\"stylesheet\" href=\"a.css\"><link rel=\"icon\" href=\"i.png\"></head>"
                + "<body><h1 style=\"color:blue\">T</h1></body></html>";
            // The overload that takes the page and three flags.
            MethodInfo disable = typeof(Browser).GetMethod("disableStyles", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string), typeof(bool), typeof(bool), typeof(bool) }, null);
            Func<bool, bool, bool, string> run = (i, e, l) => ui.Run(() => { using (Browser b = new Browser()) return (string)disable.Invoke(b, new object[] { page, i, e, l }); });
            // The first flag removes style blocks, the second stylesheet links while the icon link
            // stays, and the third style attributes. Each result is the page minus just that part.
            Assert.Equal(page.Replace("<style>h1{color:red}</style>", ""), run(true, false, false));
            Assert.Equal(page.Replace("<link rel=\"stylesheet\" href=\"a.css\">", ""), run(false, true, false));
            Assert.Equal(page.Replace(" style=\"color:blue\"", ""), run(false, false, true));
            MethodInfo hide = typeof(Browser).GetMethod("addStyleInlineToHideAllBesideVideos", BindingFlags.NonPublic | BindingFlags.Instance);
            // The hide rewrite adds visibility hidden as the body tag's style and keeps its other
            // attributes.
            Assert.Equal("<body class=\"a\" style=\"visibility: hidden\">x</body>", ui.Run(() => { using (Browser b = new Browser()) return (string)hide.Invoke(b, new object[] { "<body class=\"a\">x</body>" }); }));
        }
    }
}
