/*
 * Carries one window message's id and its two raw parameters as read-only event data.
 */
using System;

namespace BelneVel.Vrp.Base
{
    public class WndProcEventArgs : EventArgs
    {
        public WndProcEventArgs(Int32 msg, IntPtr wParam, IntPtr lParam)
        {
            this.Msg = msg;
            this.WParam = wParam;
            this.LParam = lParam;
        }

        public Int32 Msg { get; }

        public IntPtr WParam { get; }

        public IntPtr LParam { get; }
    }
}
