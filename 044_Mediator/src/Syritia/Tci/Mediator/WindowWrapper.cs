using System;
using System.Windows.Forms;

namespace Syritia.Tci.Mediator
{
    /// <summary>
    /// A window handle as the owner of dialogs.
    /// </summary>
    internal class WindowWrapper : IWin32Window
    {
        private readonly IntPtr handle;

        public WindowWrapper(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get { return this.handle; }
        }
    }
}
