// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>Joint positions sent by the RRS controller.</summary>
    public partial class RrsJointPositionType
    {
        public IList<RrsJointTarget> Joints { get; } = new List<RrsJointTarget>();

        /// <summary>The joint values (radians), one per axis.</summary>
        public IList<double> AxesValues { get; set; }

        /// <summary>Format of the axis values the controller sent.</summary>
        public int AxesFormat { get; set; }

        /// <summary>Bit mask of the axes the values belong to.</summary>
        public int AxesBitmask { get; set; }
    }
}
