// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimInterface : IBehavior
    {
        string Name { get; set; }
        ISimNode Node { get; }
        IBehavior Behavior { get; }
        bool IsConnected { get; }
        bool IsOneToMany { get; }
        System.Collections.ObjectModel.ReadOnlyCollection<ISimInterface> ConnectedInterfaces { get; }
        IList<ISimInterfaceSection> Sections { get; }
        bool Connect(ISimInterface other, bool notify);
        void Disconnect();
        bool IsCompatibleWith(ISimInterface other);

        bool IsLogical { get; set; }
        bool IsApplication { get; }
        System.Collections.Generic.IEnumerable<ISimComponent> ConnectedComponents { get; }
        ISimInterfaceSection CreateSection(string name);

        bool Connect(ISimInterface other);

        void Disconnect(ISimInterface other);
    }
}
