using System;
using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystem84.Mada;
using BelneVel.KernelSystemWrapper.Trafo;

namespace BelneVel.KernelSystem84.Trafo
{
	public unsafe class Transformations : ITransformations
	{
		// Fields
		private Robot robot;		

		public Transformations(IRobot robot)
		{
			ROBOT_RETVAL robotRetVal;                
			

			// The cast throws InvalidCastException if the IRobot passed in is not the concrete
			// Robot, since the native handle comes from Robot.
			Robot _robot = (Robot)robot;

			this.robot = _robot;
			
			robotRetVal = Module1.ry((CRobot*)_robot.GetUnmanaged());			
		    // Only ERROR and ROBOTINVTRAFO_ERROR fail construction; any other return value is
		    // accepted.
		    if (robotRetVal == ROBOT_RETVAL.ERROR || robotRetVal == ROBOT_RETVAL.ROBOTINVTRAFO_ERROR)
		    {
                throw new InvalidOperationException("Error configuring Trafo");
		    }
		}
	}
}
