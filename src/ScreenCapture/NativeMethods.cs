namespace ScreenCapture
{
    using System;
    using System.Runtime.InteropServices;

    public static class NativeMethods
    {
        /// <summary>
        /// RtlMoveMemory copies size bytes from src to dest, and the two regions may overlap. Both
        /// buffers must hold at least size bytes, because nothing here checks the bounds.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void MoveMemory(IntPtr dest, IntPtr src, int size);

        /// <summary>
        /// Returns IntPtr.Zero on failure. A relative path is resolved through the Windows DLL
        /// search order. Each successful load raises the module's reference count, which
        /// FreeLibrary lowers again.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// The name is marshalled as ANSI (the default CharSet), which is the form GetProcAddress
        /// takes. It returns IntPtr.Zero when the export is absent or hModule is zero.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll")]
        private static extern uint GetTickCount();

        # region NativeStructs.cs
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr MonitorFromPoint(POINT pt, MonitorOptions dwFlags);

        /// <summary>
        /// Sequential layout keeps this identical to the Win32 POINT, which MonitorFromPoint takes
        /// by value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }

            /// <summary>
            /// Both implicit operators copy X and Y only, so a round trip through
            /// System.Drawing.Point loses nothing.
            /// </summary>
            public POINT(System.Drawing.Point pt) : this(pt.X, pt.Y) { }

            public static implicit operator System.Drawing.Point(POINT p)
            {
                return new System.Drawing.Point(p.X, p.Y);
            }
            public static implicit operator POINT(System.Drawing.Point p)
            {
                return new POINT(p.X, p.Y);
            }
        }

        /// <summary>
        /// These values must equal the Win32 flags. MONITOR_DEFAULTTONULL makes MonitorFromPoint
        /// return IntPtr.Zero for a point outside every monitor.
        /// </summary>
        public enum MonitorOptions : uint
        {
            MONITOR_DEFAULTTONULL = 0x00000000,
            MONITOR_DEFAULTTOPRIMARY = 0x00000001,
            MONITOR_DEFAULTTONEAREST = 0x00000002
        }
        # endregion
        /// <summary>
        /// Finds a window by matching strings with the window's parent, child and title.
        /// </summary>
        /// <param name="hwndParent">Parent window. Zero means the function searches for a matching child window.</param>
        /// <param name="hwndChildAfter">Bottom child window to start searching at. Set to zero to search all child windows of the parent.</param>
        /// <param name="lpszClass">Window class name to match. Can be set to zero.</param>
        /// <param name="lpszWindow">Window caption/title to match. Can be set to zero.</param>
        /// <returns>The window handle (hWnd) or 0 if unsuccesful.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);
    }
}
