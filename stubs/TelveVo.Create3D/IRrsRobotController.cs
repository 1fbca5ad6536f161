// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    public partial interface IRrsRobotController : IBehavior
    {
        string RcsModule { get; set; }

        IRrsRobotInstance GetRrsRobotInstance();
    }
}
