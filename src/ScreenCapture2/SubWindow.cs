using System;
using System.Drawing;

namespace ScreenCapture2
{
    /// <summary>
    /// A child window of the selected window: its handle and its rectangle on the screen.
    /// </summary>
    public class SubWindow
    {
        public IntPtr Handle;
        public Rectangle Rect;

        public SubWindow(IntPtr handle, Rectangle rect)
        {
            Handle = handle;
            Rect = rect;
        }
    }
}
