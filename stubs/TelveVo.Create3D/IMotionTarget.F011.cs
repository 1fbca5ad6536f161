// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IMotionTarget
    {
        /// <summary>Sets the target from the position (with the statement's base and tool unless others are given).</summary>
        void FillTargetFromPosition(IPositionStatement statement, IPositionFrame position, IRobotFrame usedBase, IRobotFrame usedTool, bool useJointValues);

        /// <summary>Writes the target back into the position of the statement (its joint values too when asked).</summary>
        void FillPositionFromTarget(IPositionStatement statement, IPositionFrame position, bool writeJointValues);
    }
}
