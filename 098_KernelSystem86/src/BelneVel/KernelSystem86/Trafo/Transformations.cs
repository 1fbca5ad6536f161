using System;
using BelneVel.KernelSystem86.Math;
using BelneVel.KernelSystemWrapper.Math;
using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystemWrapper.Trafo;

namespace BelneVel.KernelSystem86.Trafo
{
    public class Transformations : ITransformations
    {
        private BelneVel.KernelSystem86.Mada.Robot robot;

        /// <summary>
        /// The robot must be the kernel Robot type, otherwise the cast throws InvalidCastException.
        /// </summary>
        public unsafe Transformations(IRobot robot)
        {
            BelneVel.KernelSystem86.Mada.Robot kernelRobot = (BelneVel.KernelSystem86.Mada.Robot)robot;
            this.robot = kernelRobot;
            ROBOT_RETVAL result = ((CRobot*)kernelRobot.GetUnmanaged())->ConfigureTrafo();
            // Only these two codes count as failure; any other return value is accepted.
            if (result == ROBOT_RETVAL.eVL_ERROR || result == ROBOT_RETVAL.eVL_ERROR_DISCONNECTED)
            {
                throw new InvalidOperationException("Error configuring Trafo");
            }
        }

        /// <summary>
        /// The tcp frame in the base for the axes (A1 to A6, E1 to E6 in deg) and its status; null
        /// when the kernel finds no position.
        /// </summary>
        public virtual unsafe IForwardResult TransformForward(double[] axes, IFrame baseFrame, IFrame tool)
        {
            double[] values = new double[12];
            Array.Copy(axes, values, System.Math.Min(axes.Length, values.Length));
            Frame position = new Frame();
            int status = 0;
            ROBOT_RETVAL result = Module1.Trafo_Forward(
                (CRobot*)this.robot.GetUnmanaged(), values, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), position.GetUnmanaged(), &status);
            return result == ROBOT_RETVAL.ROBOT_RETVAL_SUCCESS ? new ForwardResult(position, status) : null;
        }

        /// <summary>
        /// The twelve axis values (deg) for the tcp frame in the base with the given status and
        /// external axes; null when the position cannot be reached.
        /// </summary>
        public virtual unsafe double[] TransformBackward(IFrame position, double[] extAxes, int status, IFrame baseFrame, IFrame tool)
        {
            double[] external = new double[6];
            Array.Copy(extAxes, external, System.Math.Min(extAxes.Length, external.Length));
            double[] axes = new double[12];
            ROBOT_RETVAL result = Module1.Trafo_Backward(
                (CRobot*)this.robot.GetUnmanaged(), ((Frame)position).GetUnmanaged(), external, status, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), axes);
            return result == ROBOT_RETVAL.ROBOT_RETVAL_SUCCESS ? axes : null;
        }
    }
}
