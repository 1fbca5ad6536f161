// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections;

namespace TelveVo.Create3D
{
    /// <summary>A property holding a list of items.</summary>
    public interface IListProperty : IProperty
    {
        IList List { get; }
    }
}
