// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    public partial interface IRrsRobotController : IBehavior, IPropertyContainer
    {
        string RcsModule { get; set; }

        IRrsRobotInstance GetRrsRobotInstance();

        bool UseRcs { get; set; }
        bool UseRobotDataGeneration { get; set; }
        bool PrintMethodCalls { get; set; }
        bool RobotDataGeneration { get; set; }
    }
}
