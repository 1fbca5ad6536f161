// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The arguments the host's scripting hands to a command, as properties.</summary>
    public partial class PropertyCollection : Collection<IProperty>
    {
        public PropertyCollection()
        {
        }

        /// <summary>A collection holding the properties given.</summary>
        public PropertyCollection(IList<IProperty> properties)
            : base(properties)
        {
        }
    }
}
