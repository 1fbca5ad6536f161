// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>The host's flyby (approximation) of a target.</summary>
    public class VCFlybyParameters
    {
        public VCFlybyParameters(AccuracyMethod method, double value)
        {
            this.Method = method;
            this.Value = value;
        }

        public AccuracyMethod Method { get; }

        public double Value { get; }
    }
}
