// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Copies positions between position frames of statements and motion targets.</summary>
    public static partial class PositionFrameHelper
    {
        /// <summary>
        /// Takes the target's pose (and its joint values when asked) into the position frame; the
        /// configuration is taken over unless it is to be kept.
        /// </summary>
        public static void FillPositionFromTarget(IMotionTarget target, IPositionStatement statement, IPositionFrame position, bool setJointValues, bool keepConfiguration)
        {
            position.TransformationInReference = target.TargetMatrix;
            if (setJointValues)
            {
                position.SetJoints(target.GetAllJointValues());
            }

            if (!keepConfiguration)
            {
                position.Configuration = target.CurrentConfiguration;
            }
        }

        /// <summary>
        /// Puts the position frame's pose, configuration and (when asked) joint values into the target;
        /// a given tool replaces the tool of the target.
        /// </summary>
        public static void FillTargetFromPosition(IMotionTarget target, IPositionStatement statement, IPositionFrame position, IRobotFrame tool, bool useJointValues, bool useExternalTcp)
        {
            if (tool != null)
            {
                target.ToolName = tool.Name;
            }

            target.ExternalTcp = useExternalTcp;
            target.CurrentConfiguration = position.Configuration;
            target.UseJointValues = useJointValues;
            if (useJointValues)
            {
                target.SetAllJointValues(position.JointValues);
            }
            else
            {
                target.TargetMatrix = position.TransformationInReference;
            }
        }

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
