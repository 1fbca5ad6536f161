using System;
using System.Windows.Forms;

namespace Syritia.AIF
{
    /// <summary>
    /// A window handle as owner of the dialogs shown (the main window of the process).
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private readonly IntPtr handle;

        /// <summary>
        /// Initializes the wrapper of a window handle.
        /// </summary>
        /// <param name="handle">The handle of the window.</param>
        public WindowWrapper(IntPtr handle)
        {
            this.handle = handle;
        }

        /// <summary>
        /// Gets the handle of the window.
        /// </summary>
        public IntPtr Handle
        {
            get { return handle; }
        }
    }
}
