using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ScreenCapture2
{
    public class FrmTitleDesc : Form
    {
        /// <summary>
        /// Public fields, so the form that opens this dialog can read and set both text boxes
        /// directly.
        /// </summary>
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
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FrmTitleDesc(bool hideShowAgainCB)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butCancel_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void butOk_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {

        }
    }
}
