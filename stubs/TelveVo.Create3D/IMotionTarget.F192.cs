// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IMotionTarget
    {
        ConfigurationMode ConfigurationMode { get; set; }

        JointTurnMode JointTurnMode { get; set; }

        Matrix BaseMatrix { get; set; }

        Matrix ToolMatrix { get; set; }

        /// <summary>Whether the robot reaches the target.</summary>
        PositionStatus Status { get; }
    }
}
