using System;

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
    }
}
