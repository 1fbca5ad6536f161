// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class SignalMapSignalValueChangedEventArgs : EventArgs
    {
        public SignalMapSignalValueChangedEventArgs(int port, bool value)
        {
            this.Port = port;
            this.Value = value;
        }

        public int Port { get; }

        public bool Value { get; }

        public bool SignalValue => this.Value;
    }
}
