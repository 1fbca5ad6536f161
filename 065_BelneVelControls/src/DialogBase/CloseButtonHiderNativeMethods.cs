/*
 * Changes a WPF window's native caption buttons through user32 calls. Each method gets the
 * window's handle from WindowInteropHelper and then does one of two things: it rewrites the
 * window's style bits with a GetWindowLong/SetWindowLong read-modify-write, or it removes an entry
 * from the window's system menu. The handle is zero until the window's native source exists, so a
 * call made before that has no effect.
 */
namespace BelneVel.Controls.DialogBase
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    public class CloseButtonHiderNativeMethods
    {
        #region Constants

        private const int GwlStyle = -16;
        private const int WsSysMenu = 524288;
        private const int GWL_STYLE = -16;

        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        #endregion

        #region Methods

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Hides the close button of the window
        /// </summary>
        /// <param name="window">the window</param>
        public static void Hide(Window window)
        {
            var wndHelper = new WindowInteropHelper(window);

            var style = GetWindowLong(wndHelper.Handle, GwlStyle);
            // The mask clears only the WS_SYSMENU bit and keeps every other style flag. Without
            // the system-menu style, Windows draws no caption buttons at all, so the minimize and
            // maximize buttons disappear along with close.
            SetWindowLong(wndHelper.Handle, GwlStyle, style & ~WsSysMenu);
        }

        public static void Disable(Window window)
        {
            var wndHelper = new WindowInteropHelper(window);
            // Passing false asks for the window's current system menu rather than restoring the
            // default one. Flags 0 make RemoveMenu treat 0xF060 as a command identifier rather
            // than a menu position.
            RemoveMenu(GetSystemMenu(wndHelper.Handle, false), 0xF060, 0);
        }

        public static void HideMinimizeAndMaximizeButtons(Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            var currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            // Both box bits are cleared in one write, so all other style flags survive unchanged.
            SetWindowLong(hwnd, GWL_STYLE, (currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }

        #endregion
    }
}
