// Stand-in for the MouseKeyboardActivityMonitor library (a global mouse hook, not served by
// NuGet): MouseHookListener polls the pressed state of the mouse buttons anywhere on the screen
// through user32's GetAsyncKeyState and GetCursorPos on a thread of its own, and raises MouseDownExt
// for each press on the thread that enabled it, as a hook's events come in that thread's queue.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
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
        private readonly bool[] down = new bool[3];
        private SynchronizationContext context;
        private volatile bool enabled;

        public event EventHandler<MouseEventExtArgs> MouseDownExt;

        public MouseHookListener()
        {
            Thread poll = new Thread(Poll) { IsBackground = true };
            poll.Start();
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                context = SynchronizationContext.Current ?? new SynchronizationContext();
                enabled = value;
            }
        }

        private void Poll()
        {
            while (!disposed)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    bool pressed = GetAsyncKeyState(keys[i]) < 0;
                    if (pressed && !down[i] && enabled)
                    {
                        Point p;
                        GetCursorPos(out p);
                        MouseEventExtArgs args = new MouseEventExtArgs(buttons[i], p);
                        context.Post(state => { if (enabled && MouseDownExt != null) MouseDownExt(this, args); }, null);
                    }
                    down[i] = pressed;
                }
                Thread.Sleep(10);
            }
        }

        private volatile bool disposed;

        public void Dispose()
        {
            disposed = true;
        }
    }
}
