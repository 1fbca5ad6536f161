/*
 * Wraps a simulated robot component and gives access to its robot, controller and program. The
 * joint setters each take up to six optional values. SetJointPositions writes the whole joint
 * array in one SetJointValues call, while SetExternalJointPositions writes the degrees of freedom
 * one at a time. The flange queries read the flange node's world transformation, and
 * PreviousPosition holds a position the caller stores between calls.
 */
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    public class SimRobot : IRobotWrapper
    {
        /// <summary>
        /// Check with IsRobot first: when GetRobot returns null the constructor throws on the next
        /// access. The executor must also be an IStatementExecutor for the cast to succeed.
        /// </summary>
        public SimRobot(ISimComponent component)
        {
            Component = component;
            Robot = component.GetRobot();
            RobotController = Robot.RobotController;
            Program = ((IStatementExecutor) Robot.Executor).Program;
        }

        public ISimComponent Component { get; }

        /// <summary>
        /// A null argument keeps that joint's current value, joints past the sixth always keep
        /// theirs, and arguments beyond the joint count are ignored. Example: a 4-joint robot with
        /// a1 = 10 and the rest null gives [10, j1, j2, j3], where j1 to j3 are the current values.
        /// </summary>
        public void SetJointPositions(double? a1, double? a2, double? a3, double? a4, double? a5, double? a6)
        {
            var jointValues = new double[((IServoController) RobotController).Joints.Count];
            if (jointValues.Length >= 1)
                jointValues[0] = a1 ?? ((IServoController) RobotController).Joints[0].Dof.Value;
            if (jointValues.Length >= 2)
                jointValues[1] = a2 ?? ((IServoController) RobotController).Joints[1].Dof.Value;
            if (jointValues.Length >= 3)
                jointValues[2] = a3 ?? ((IServoController) RobotController).Joints[2].Dof.Value;
            if (jointValues.Length >= 4)
                jointValues[3] = a4 ?? ((IServoController) RobotController).Joints[3].Dof.Value;
            if (jointValues.Length >= 5)
                jointValues[4] = a5 ?? ((IServoController) RobotController).Joints[4].Dof.Value;
            if (jointValues.Length >= 6)
                jointValues[5] = a6 ?? ((IServoController) RobotController).Joints[5].Dof.Value;
            for (var i = 6; i < jointValues.Length; i++)
                jointValues[i] = ((IServoController) RobotController).Joints[i].Dof.Value;
            RobotController.SetJointValues(jointValues);
        }

        /// <summary>
        /// Unlike SetJointPositions, each supplied value is written straight to that external
        /// joint's degree of freedom; null values and indices past the external joint count are
        /// skipped.
        /// </summary>
        public void SetExternalJointPositions(double? e1, double? e2, double? e3, double? e4, double? e5, double? e6)
        {
            if (e1.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 1)
                ((IServoController) RobotController).ExternalJoints[0].Dof.Value = e1.Value;
            if (e2.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 2)
                ((IServoController) RobotController).ExternalJoints[1].Dof.Value = e2.Value;
            if (e3.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 3)
                ((IServoController) RobotController).ExternalJoints[2].Dof.Value = e3.Value;
            if (e4.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 4)
                ((IServoController) RobotController).ExternalJoints[3].Dof.Value = e4.Value;
            if (e5.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 5)
                ((IServoController) RobotController).ExternalJoints[4].Dof.Value = e5.Value;
            if (e6.HasValue && ((IServoController) RobotController).ExternalJoints.Count >= 6)
                ((IServoController) RobotController).ExternalJoints[5].Dof.Value = e6.Value;
        }

        /// <summary>
        /// Returns the translation part of the flange node's world transformation.
        /// </summary>
        public Vector3? GetCurrentFlangePosition()
        {
            return ((IVisualObject) ((IServoController) RobotController).FlangeNode).TransformationInWorld.GetP();
        }

        public Vector3? PreviousPosition { get; private set; }

        public void SetPreviousPosition(Vector3 previousPosition)
        {
            PreviousPosition = previousPosition;
        }

        public Matrix GetFlangeTransformationInWorld()
        {
            return ((IVisualObject) ((IServoController) RobotController).FlangeNode).TransformationInWorld;
        }

        /// <summary>
        /// This is a deferred LINQ query, so the joint values are read when the result is
        /// enumerated, not when this method returns.
        /// </summary>
        public IEnumerable<double> GetJoints()
        {
            return ((IServoController) RobotController).Joints.Select(x => x.Value);
        }

        public IProgram Program { get; }

        public IRobotController RobotController { get; }

        public IRobot Robot { get; }

        public static bool IsRobot(ISimComponent component)
        {
            return component.GetRobot()?.RobotController != null;
        }
    }
}
