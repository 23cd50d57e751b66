/*
 * Asks for the title and description of a recording before it starts; Form1 fills and reads the
 * public text boxes, and the buttons close the dialog with OK or Cancel. On OK, the checkbox, when
 * visible, decides whether the question is asked again.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ScreenCapture2.Preferences;

namespace ScreenCapture2
{
    public class FrmTitleDesc : Form
    {
        public TextBox txtRecDesc;

        public TextBox txtRecTitle;

        private IContainer components;

        private Label label8;

        private Label label7;

        private Button butCancel;

        private Button butOk;

        private CheckBox cbShowAgain;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrmTitleDesc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing true hides the checkbox, so OK leaves AskForTitelAndDesc as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrmTitleDesc(bool hideShowAgainCB)
        {
            InitializeComponent();
            cbShowAgain.Visible = !hideShowAgainCB;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butOk_Click(object sender, EventArgs e)
        {
            // Unticking "ask again" stops the question before the next recordings.
            if (cbShowAgain.Visible)
            {
                // The box starts checked, so OK without unticking keeps the question on.
                SettingsPreferences.Current.AskForTitelAndDesc = cbShowAgain.Checked;
                SettingsPreferences.Current.Save();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter and Escape press OK and Cancel through AcceptButton and CancelButton.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.label7 = new Label();
            this.txtRecTitle = new TextBox();
            this.label8 = new Label();
            this.txtRecDesc = new TextBox();
            this.cbShowAgain = new CheckBox();
            this.butOk = new Button();
            this.butCancel = new Button();
            this.SuspendLayout();
            this.label7.SetBounds(12, 12, 360, 18);
            this.label7.Text = "Title";
            this.txtRecTitle.SetBounds(12, 32, 360, 22);
            this.label8.SetBounds(12, 62, 360, 18);
            this.label8.Text = "Description";
            this.txtRecDesc.SetBounds(12, 82, 360, 60);
            this.txtRecDesc.Multiline = true;
            this.cbShowAgain.SetBounds(12, 150, 200, 22);
            this.cbShowAgain.Text = "Ask again next time";
            this.cbShowAgain.Checked = true;
            this.butOk.SetBounds(216, 148, 75, 26);
            this.butOk.Text = "OK";
            this.butOk.Click += new EventHandler(this.butOk_Click);
            this.butCancel.SetBounds(297, 148, 75, 26);
            this.butCancel.Text = "Cancel";
            this.butCancel.Click += new EventHandler(this.butCancel_Click);
            this.AcceptButton = this.butOk;
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(384, 186);
            this.Controls.AddRange(new Control[] { this.label7, this.txtRecTitle, this.label8, this.txtRecDesc, this.cbShowAgain, this.butOk, this.butCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Title and description of the recording";
            this.ResumeLayout(false);

        }
    }
}
