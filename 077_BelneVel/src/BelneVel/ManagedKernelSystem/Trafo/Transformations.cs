using System;
using BelneVel.ManagedKernelSystem.Math;

namespace BelneVel.ManagedKernelSystem.Trafo
{
    /// <summary>
    /// Configures a coordinate transformation in the native kernel for one robot; construction
    /// fails rather than returning an unconfigured object.
    /// </summary>
    public class Transformations : BelneVel.KernelSystem.Trafo.ITransformations
    {
        private ManagedKernelSystem.Mada.Robot robot;
        public unsafe Transformations(BelneVel.KernelSystem.Mada.IRobot robot)
        {
            // Only the managed Robot type is accepted; any other IRobot implementation throws
            // InvalidCastException here.
            this.robot = (ManagedKernelSystem.Mada.Robot)robot;
            var retVal = Module1.uy(this.robot.GetUnmanaged());

            // Check the configuration result
            if ((int)retVal == -1 || (int)retVal == -4) { throw new InvalidOperationException("Error configuring Trafo"); }
        }

        /// <summary>
        /// The frame of the tcp in the base for the axes A1 to A6 and E1 to E6 (twelve values, deg);
        /// null when the kernel finds no position.
        /// </summary>
        public virtual unsafe BelneVel.KernelSystem.Trafo.IForwardResult TransformForward(
            double[] axes, BelneVel.KernelSystem.Math.IBaseFrame baseFrame, BelneVel.KernelSystem.Math.IFrame tool)
        {
            double[] values = new double[12];
            Array.Copy(axes, values, System.Math.Min(axes.Length, values.Length));
            Frame position = new Frame();
            int status;
            fixed (double* v = values)
            {
                status = Module1.CTrafo_Forward(
                    this.robot.GetUnmanaged(), v, ((BaseFrame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), position.GetUnmanaged());
            }

            return status < 0 ? null : new ForwardResult(position, status);
        }

        /// <summary>
        /// The twelve axis values (deg) for the tcp frame in the base with the given status and
        /// external axes; null when the position cannot be reached.
        /// </summary>
        public virtual unsafe double[] TransformBackward(
            BelneVel.KernelSystem.Math.IFrame position, double[] extAxes, int status, BelneVel.KernelSystem.Math.IBaseFrame baseFrame, BelneVel.KernelSystem.Math.IFrame tool)
        {
            double[] external = new double[6];
            Array.Copy(extAxes, external, System.Math.Min(extAxes.Length, external.Length));
            double[] result = new double[12];
            BelneVel.KernelSystem.Mada.ROBOT_RETURN_TYPE ret;
            fixed (double* e = external)
            fixed (double* r = result)
            {
                ret = Module1.CTrafo_Backward(
                    this.robot.GetUnmanaged(), ((Frame)position).GetUnmanaged(), e, status, ((BaseFrame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), r);
            }

            return ret == BelneVel.KernelSystem.Mada.ROBOT_RETURN_TYPE.OK ? result : null;
        }
    }
}
