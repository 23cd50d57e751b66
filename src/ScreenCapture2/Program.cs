using System;
using System.Windows.Forms;

namespace ScreenCapture2
{
    static class Program
    {
        /// <summary>
        /// Runs the main window; Form1 reads the argument "1" itself.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
