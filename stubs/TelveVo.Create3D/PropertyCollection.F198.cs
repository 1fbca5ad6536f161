// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial class PropertyCollection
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
