// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    /// <summary>The arguments the host's scripting hands to a command, as properties.</summary>
    public partial class PropertyCollection : Collection<IProperty>
    {
    }
}
