// Stand-in for the ScreenShotDemo sample's ScreenCapture class (sample code, no package): takes a
// window's pixels from the screen, the window's place coming from user32's GetWindowRect.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ScreenShotDemo
{
    public class ScreenCapture
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left, top, right, bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>The screen rectangle of the window, empty when the window is gone.</summary>
        public Rectangle GetWindowRectangle(IntPtr handle)
        {
            RECT r;
            if (!GetWindowRect(handle, out r))
                return Rectangle.Empty;
            return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
        }

        /// <summary>The pixels of the window as they are on the screen, null when the window is gone.</summary>
        public Image CaptureWindow(IntPtr handle)
        {
            Rectangle r = GetWindowRectangle(handle);
            if (r.Width <= 0 || r.Height <= 0)
                return null;
            Bitmap image = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(image))
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            return image;
        }
    }
}
