// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRrsMotionController
    {
        /// <summary>The RRS controller of the robot this motion controller moves.</summary>
        IRrsRobotController RobotController { get; }

        /// <summary>Whether the simulated robot in the cell follows the motion.</summary>
        bool AllowSimulationRobotUpdates { get; set; }

        /// <summary>Format of the interpolation data the controller sends.</summary>
        int InterpolationOutputFormat { get; set; }

        /// <summary>Removes every target added so far.</summary>
        void ClearTargets();
    }
}
