// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D.Rrs;

namespace TelveVo.Create3D
{
    /// <summary>The robot's motion controller of the host's realistic robot simulation (RRS).</summary>
    public partial interface IRrsMotionController
    {
        /// <summary>Receives the interpolation data the controller sends while a motion runs.</summary>
        IRrsInterpolationDataReceiver InterpolationDataReceiver { get; set; }

        IRrsRobotInstance RrsRobotInstance { get; }
    }
}
