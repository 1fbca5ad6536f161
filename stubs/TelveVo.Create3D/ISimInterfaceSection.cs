// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A section of a component interface: its named fields.</summary>
    public partial interface ISimInterfaceSection
    {
        string Name { get; }

        IList<ISimInterfaceField> Fields { get; }

        T CreateField<T>(string name) where T : ISimInterfaceField;
        bool IsConnected { get; }
        ISimInterfaceSection ConnectedSection { get; }
        ISimInterface Interface { get; }
    }
}
