/*
 * Shows a form with an address box above a browser area. The first key pressed in the box creates
 * a WebBrowser control whose DocumentCompleted handler rewrites every loaded page. It adds a
 * hidden-visibility style to the body tag, strips style blocks, stylesheet links and style
 * attributes, and feeds the result back as DocumentText. Pressing Enter, or building the form with
 * a URL, navigates to the box's text, and closing the form disposes the control.
 */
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
        /// Opens the page at url, as if it were entered in TB_url.
        /// </summary>
        public Browser(string url) : this() {
            TB_url.Text = url;
            // The synthetic Enter takes the same path of lazy creation and navigation as an
            // address typed by hand.
            TB_url_KeyDown(TB_url, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// The control is created lazily, with the one DocumentCompleted handler that rewrites
        /// each page it loads.
        /// </summary>
        private void TB_url_KeyDown(object sender, KeyEventArgs e) {
            // This runs on every key press, so the control exists after the first key even if that
            // key is not Enter. The null check keeps a single handler attached.
            if (webBrowser == null) {
                webBrowser = new WebBrowser();
                webBrowser.DocumentCompleted += (s, args) => {
                    // Assigning DocumentText loads about:blank and raises DocumentCompleted again
                    // with that address. Returning here stops the rewritten page from being
                    // processed again in an endless loop.
                    if (args.Url != null && args.Url.ToString() == "about:blank")
                        return;

                    string docString = webBrowser.DocumentText;

                    docString = addStyleInlineToHideAllBesideVideos(docString);

                    docString = disableStyles(docString);

                    webBrowser.DocumentText = docString;
                };
            }

            if (e.KeyCode == Keys.Enter) {
                webBrowser.Navigate(TB_url.Text);
                // The panel has one column with the box in row 0, so the control lands in the next
                // free cell, the 100 percent row below. Setting it again on later Enters changes
                // nothing.
                webBrowser.Parent = tableLayoutPanel1;
                webBrowser.Dock = DockStyle.Fill;

                // SuppressKeyPress keeps the TextBox from handling the Enter itself.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void Browser_FormClosed(object sender, FormClosedEventArgs e) {
            if (webBrowser != null) {
                // Setting the field to null lets a later key press create a fresh control.
                webBrowser.Dispose();
                webBrowser = null;
            }
        }

        private string addStyleInternal(string docString) {
            const string startHead = "<head>";
            const string endHead = "</head>";
            const string startStyle = "<style type=\"text/css\">";
            const string endStyle = "</style>";

            string pattern;

            // The lookarounds match the text between <head> and </head> only when it holds no '>',
            // so a head containing any tag gives no match and mc[0] throws. For <head>x</head> the
            // match is x. The match is replaced by a style block followed by x wrapped in a second
            // head pair.
            pattern = "(?i)" + "(?<=" + startHead + ")[^>]+(?=" + endHead + ")";
            MatchCollection mc = Regex.Matches(docString, pattern);
            docString = Regex.Replace(docString, pattern, string.Format("{0}{1}{2}{3}{4}{5}",
                                                                            startStyle, " H1, H2 {color: red;} ", endStyle,
                                                                            startHead, mc[0].Value, endHead
                                                                       ));

            return docString;
        }

        private string addStyleInlineToHideAllBesideVideos(string docString) {
            const string startBody = "<body ";
            const string endBody = ">";
            string pattern;

            // Matches, case-insensitively, the attributes after "<body " up to the first '>'. A
            // bare <body> has no space after body and stays unchanged. For <body class="a">, $0
            // keeps class="a" and appends style="visibility: hidden".
            pattern = "(?i)" + "(?<=" + startBody + ")[^>]+(?=" + endBody + ")";
            MatchCollection mc = Regex.Matches(docString, pattern);
            if (mc.Count > 0) {
                docString = Regex.Replace(docString, pattern, "$0 style=\"visibility: hidden\"");
            }

            return docString;
        }

        private string disableStyles(string docString) {
            // Applies all three removals.
            return disableStyles(docString, true, true, true);
        }

        /// <summary>
        /// Removes the style blocks, the linked style sheets and the style attributes, as the flags say.
        /// </summary>
        private string disableStyles(string docString, bool disableInternal, bool disableExternal, bool disableInline) {
            // The s option lets .*? cross line breaks, and the lazy match ends each block at its
            // own closing tag rather than the last one.
            if (disableInternal)
                docString = Regex.Replace(docString, "(?is)<style\\b[^>]*>.*?</style\\s*>", string.Empty);
            // Removes a link tag only when rel is stylesheet, quoted or not; other links stay.
            if (disableExternal)
                docString = Regex.Replace(docString, "(?i)<link\\b[^>]*\\brel\\s*=\\s*[\"']?stylesheet\\b[^>]*>", string.Empty);
            // The value may be double-quoted, single-quoted or bare. The leading whitespace goes
            // too, so <div style='x'> becomes <div>.
            if (disableInline)
                docString = Regex.Replace(docString, "(?i)\\s+style\\s*=\\s*(\"[^\"]*\"|'[^']*'|[^\\s>]+)", string.Empty);
            return docString;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.TB_url = new TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.TB_url, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.TB_url.Dock = DockStyle.Fill;
            this.TB_url.KeyDown += new KeyEventHandler(this.TB_url_KeyDown);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Text = "Browser";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
