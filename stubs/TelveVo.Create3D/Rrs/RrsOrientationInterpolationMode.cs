// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>The orientation interpolation of a motion.</summary>
    public partial class RrsOrientationInterpolationMode
    {
        public RrsOrientationInterpolationMode(int mode, int constnessOption)
        {
            this.Mode = mode;
            this.ConstnessOption = constnessOption;
        }

        public int Mode { get; }

        public int ConstnessOption { get; }

        public int InterpolationMode => this.Mode;

        public int OrientationConst => this.ConstnessOption;
    }
}
