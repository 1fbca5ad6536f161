// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRrsRobotController : IPropertyContainer
    {
        bool UseRcs { get; set; }
        bool UseRobotDataGeneration { get; set; }
        bool PrintMethodCalls { get; set; }
        bool RobotDataGeneration { get; set; }
    }
}
