// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Collections;

namespace TelveVo.UX.Shared
{
    /// <summary>One list of a list property editor: the values of the edited property.</summary>
    public class PropertyList
    {
        public PropertyList(IList list)
        {
            this.List = list;
        }

        public IList List { get; }
    }
}
