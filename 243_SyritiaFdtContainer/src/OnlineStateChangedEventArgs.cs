using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A DTM went online or offline.
    /// </summary>
    public class OnlineStateChangedEventArgs : EventArgs
    {
        public OnlineStateChangedEventArgs(bool online)
        {
            this.Online = online;
        }

        public bool Online { get; }
    }
}
