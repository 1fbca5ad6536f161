// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>Signal map of boolean signals of a robot controller.</summary>
    public partial interface IBooleanSignalMap : IBehavior, IPropertyContainer
    {
        SignalMapDirection Direction { get; }

        /// <summary>Port number, external signal map and its port, for each connected port.</summary>
        IReadOnlyCollection<Tuple<int, ISignalMap, int>> ConnectedExternalPorts { get; }

        /// <summary>Port number and the component signal connected to it.</summary>
        IReadOnlyCollection<Tuple<int, ISignal>> ConnectedExternalSignals { get; }

        event EventHandler<SignalMapSignalValueChangedEventArgs> SignalValueChanged;

        /// <summary>The port of the first signal of the map.</summary>
        int StartIndex { get; }

        /// <summary>The value at the port; null when the port has none.</summary>
        object GetPortValue(int port);

        bool TrySetDirection(SignalMapDirection direction);
    }
}
