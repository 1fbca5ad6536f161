// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>A numbered parameter of an RRS target.</summary>
    public class RrsTargetParameterDefinition
    {
        public RrsTargetParameterDefinition(int parameterNumber, double value)
        {
            this.ParameterNumber = parameterNumber;
            this.Value = value;
        }

        public int ParameterNumber { get; }

        public double Value { get; }
    }
}
