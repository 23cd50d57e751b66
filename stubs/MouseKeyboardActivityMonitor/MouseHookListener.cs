// Stand-in for the MouseKeyboardActivityMonitor library (a global mouse hook, not served by
// NuGet): MouseHookListener polls the pressed state of the mouse buttons anywhere on the screen
// through user32's GetAsyncKeyState and GetCursorPos and raises MouseDownExt for each press.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MouseKeyboardActivityMonitor
{
    public class MouseEventExtArgs : MouseEventArgs
    {
        public MouseEventExtArgs(MouseButtons buttons, Point location) : base(buttons, 1, location.X, location.Y, 0) { }

        /// <summary>Set by a handler that wants the click kept from the window under it (not possible here).</summary>
        public bool Handled { get; set; }
    }

    public class MouseHookListener : IDisposable
    {
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);
        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out Point point);

        private static readonly int[] keys = { 1, 2, 4 };
        private static readonly MouseButtons[] buttons = { MouseButtons.Left, MouseButtons.Right, MouseButtons.Middle };
        private readonly Timer timer = new Timer { Interval = 10 };
        private readonly bool[] down = new bool[3];

        public event EventHandler<MouseEventExtArgs> MouseDownExt;

        public MouseHookListener()
        {
            timer.Tick += (s, e) => Poll();
        }

        public bool Enabled
        {
            get { return timer.Enabled; }
            set
            {
                for (int i = 0; i < keys.Length; i++)
                    down[i] = GetAsyncKeyState(keys[i]) < 0;
                timer.Enabled = value;
            }
        }

        private void Poll()
        {
            for (int i = 0; i < keys.Length; i++)
            {
                bool pressed = GetAsyncKeyState(keys[i]) < 0;
                if (pressed && !down[i] && MouseDownExt != null)
                {
                    Point p;
                    GetCursorPos(out p);
                    MouseDownExt(this, new MouseEventExtArgs(buttons[i], p));
                }
                down[i] = pressed;
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
