// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    /// <summary>The RRS flyby of a target.</summary>
    public partial class RrsFlybyParameters
    {
        public RrsFlybyParameters(int qualifier, bool isEnabled, List<FlybyParameterData> parameters)
        {
            this.Qualifier = qualifier;
            this.IsEnabled = isEnabled;
            this.Parameters = parameters;
        }

        public int Qualifier { get; }

        public bool IsEnabled { get; }

        public List<FlybyParameterData> Parameters { get; }

        public int Criteria => this.Qualifier;

        public bool FlybyOn => this.IsEnabled;

        public List<FlybyParameterData> ParametersToSet => this.Parameters;
    }
}
