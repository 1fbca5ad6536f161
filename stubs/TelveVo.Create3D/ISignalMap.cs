// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISignalMap : IPropertyContainer, IBehavior
    {
        int PortCount { get; }
        int StartIndex { get; }
        /// <summary>Port, external signal map and its port, for each port connected to another map.</summary>
        System.Collections.ObjectModel.ReadOnlyCollection<Tuple<int, ISignalMap, int>> ConnectedExternalPorts { get; }
        /// <summary>Port and the component signal connected to it.</summary>
        System.Collections.ObjectModel.ReadOnlyCollection<Tuple<int, ISignal>> ConnectedExternalSignals { get; }
        bool GetPortValue(int port);
        void SetPortValue(int port, bool value);
        void Disconnect(int port);
        event EventHandler<SignalMapSignalValueChangedEventArgs> SignalValueChanged;

        void Connect(int port, ISignal signal);
        void Connect(int port, ISignalMap signalMap, int signalMapPort);

        SignalMapDirection Direction { get; }

        void BeginChangeBatch();

        void EndChangeBatch();
    }
}
