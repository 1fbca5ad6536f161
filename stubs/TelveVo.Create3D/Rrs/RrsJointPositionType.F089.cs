// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    public partial class RrsJointPositionType
    {
        /// <summary>The joint values (radians), one per axis.</summary>
        public IList<double> AxesValues { get; set; }
    }
}
