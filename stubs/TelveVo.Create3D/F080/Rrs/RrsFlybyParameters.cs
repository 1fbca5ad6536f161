// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D.Rrs
{
    public partial class RrsFlybyParameters
    {
        public int Criteria => this.Qualifier;

        public bool FlybyOn => this.IsEnabled;

        public List<FlybyParameterData> ParametersToSet => this.Parameters;
    }
}
