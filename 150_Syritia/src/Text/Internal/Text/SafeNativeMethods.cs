/*
 * Declares Win32 GDI and user32 functions for drawing text, selecting and deleting objects,
 * creating brushes and clip regions, and filling or framing rectangles on a device context. It
 * also defines a Rect struct with the field order of the native RECT, so it can be passed by ref.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;

namespace Syritia.Text.Internal.Text
{
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        internal const int WM_USER = 0x400;

        internal enum BackgroundMode
        {
            /// <summary>
            /// Passed to SetBkMode as an int, so text is drawn without filling its background.
            /// </summary>
            TRANSPARENT = 1,
        }

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int TextOut(IntPtr hdc, int left, int right, string text, int textLength );
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hdcObj);
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        internal static extern int DeleteObject(IntPtr hdcObj);
        [DllImport("gdi32.dll")]
        internal static extern int SetBkMode(IntPtr hdc, int iBkMode);
        [DllImport("gdi32.dll")]
        internal static extern uint SetTextColor(IntPtr hdc, int crColor);
        [DllImport("user32.dll")]
        internal static extern int FillRect(IntPtr hDC, ref Rect rect, IntPtr hbr);
        /// <summary>
        /// The returned brush is a GDI handle, which is released with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern IntPtr CreateSolidBrush(int crColor);
        [DllImport("gdi32.dll")]
        internal static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
        [DllImport("gdi32.dll")]
        internal static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);
        [DllImport("user32.dll")]
        internal static extern int FrameRect(IntPtr hdc, ref Rect lprc, IntPtr hbr);

        internal struct Rect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            /// <summary>
            /// Copies the edges, not the size: a Rectangle at X 10 with Width 5 gives left 10 and
            /// right 15.
            /// </summary>
            public Rect(Rectangle r)
            {
                this.left = r.Left;
                this.top = r.Top;
                this.right = r.Right;
                this.bottom = r.Bottom;
            }
        }
    }
}
