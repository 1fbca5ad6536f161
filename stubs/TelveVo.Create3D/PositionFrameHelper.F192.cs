// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public static partial class PositionFrameHelper
    {
        /// <summary>Takes the target's joint values and configuration into the position frame, and its pose when asked.</summary>
        public static void FillPositionFromTarget(IMotionTarget target, IPositionStatement statement, IPositionFrame position, bool updateMatrix)
        {
            if (updateMatrix)
            {
                position.TransformationInReference = target.TargetMatrix;
            }

            position.SetJoints(target.GetAllJointValues());
            position.Configuration = target.CurrentConfiguration;
        }
    }
}
