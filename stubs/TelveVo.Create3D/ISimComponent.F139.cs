// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ISimComponent : IVisualObject
    {
        IMaterial Material { get; set; }

        bool IsLocked { get; set; }


        /// <summary>All features of the component's nodes.</summary>
        IEnumerable<IFeature> Features { get; }
    }
}
