// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IBooleanSignalMap
    {
        event EventHandler<SignalMapSignalValueChangedEventArgs> SignalValueChanged;

        /// <summary>The port of the first signal of the map.</summary>
        int StartIndex { get; }

        /// <summary>The value at the port; null when the port has none.</summary>
        object GetPortValue(int port);
    }
}
