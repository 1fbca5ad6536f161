// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>One flyby parameter of a joint.</summary>
    public class FlybyParameterData
    {
        public FlybyParameterData(int jointNumber, int parameterNumber, double parameterValue)
        {
            this.JointNumber = jointNumber;
            this.ParameterNumber = parameterNumber;
            this.ParameterValue = parameterValue;
        }

        public int JointNumber { get; }

        public int ParameterNumber { get; }

        public double ParameterValue { get; }
    }
}
