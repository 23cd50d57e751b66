using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ScreenCapture2 {
    public class Browser : Form {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private WebBrowser webBrowser;
        private TextBox TB_url;

        public Browser() {
            InitializeComponent();

            FormClosed += Browser_FormClosed;
        }

        /// <summary>
        /// The control is created lazily. Every Enter press attaches one more DocumentCompleted
        /// handler, so after n navigations the rewrite runs n times per page load.
        /// </summary>
        private void TB_url_KeyDown(object sender, KeyEventArgs e) {
            if (webBrowser == null)
                webBrowser = new WebBrowser();

            if (e.KeyCode == Keys.Enter) {
                webBrowser.Navigate(TB_url.Text);
                webBrowser.Parent = tableLayoutPanel1;
                webBrowser.Dock = DockStyle.Fill;

                webBrowser.DocumentCompleted += (s, args) => {
                    // Setting DocumentText loads about:blank and raises DocumentCompleted again.
                    // Returning here stops the handler from rewriting its own output without end.
                    if (args.Url != null && args.Url.ToString() == "about:blank")
                        return;

                    string docString = webBrowser.DocumentText;

                    docString = addStyleInlineToHideAllBesideVideos(docString);

                    docString = disableStyles(docString);

                    webBrowser.DocumentText = docString;
                };

                // SuppressKeyPress keeps Enter from reaching the TextBox, which prevents the beep.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void Browser_FormClosed(object sender, FormClosedEventArgs e) {
        }

        private string addStyleInternal(string docString) {
            const string singUp = "<head>";
            const string endHead = "</head>";
            const string singStyle = "<style type=\"text/css\">";
            const string endStyle = "</style>";

            string pattern;

            // The lookbehind and lookahead capture only the text between the head tags. mc[0]
            // throws if no match exists.
            pattern = "(?i)" + "(?<=" + singUp + ")[^>]+(?=" + endHead + ")";
            MatchCollection mc = Regex.Matches(docString, pattern);
            pattern =
            docString = Regex.Replace(docString, pattern, string.Format("{0}{1}{2}{3}{4}{5}",
                                                                            singStyle, " H1, H2 {color: red;} ", endStyle,
                                                                            singUp, mc[0].Value, endHead
                                                                       ));

            return docString;
        }

        private string addStyleInlineToHideAllBesideVideos(string docString) {
            const string singBody = "<body ";
            const string endBody = ">";
            string pattern;

            // Captures the attributes of a body tag. The tag must have at least one attribute
            // after "<body ", or nothing matches and the document is returned unchanged.
            pattern = "(?i)" + "(?<=" + singBody + ")[^>]+(?=" + endBody + ")";
            MatchCollection mc = Regex.Matches(docString, pattern);
            if (mc.Count > 0) {
                pattern =
                docString = Regex.Replace(docString, pattern, string.Format("{0}{1}{2}",
                                                                                singBody, " style=\"visibility: hidden\" ", endBody
                                                                           ));
            }

            return docString;
        }

        private string disableStyles(string docString) {
            return disableStyles(docString, true, true, true);
        }

        /// <summary>
        /// The three flags are ignored, and the text is returned unchanged.
        /// </summary>
        private string disableStyles(string docString, bool disableInternal, bool disableExternal, bool disableInline) {
            return docString;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
        }
    }
}
