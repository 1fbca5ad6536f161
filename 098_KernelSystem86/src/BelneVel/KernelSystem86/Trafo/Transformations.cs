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
    }
}
