using System;
using BelneVel.KernelSystemWrapper.Mada;
using BelneVel.KernelSystem84.Mada;
using BelneVel.KernelSystemWrapper.Trafo;
using Frame = BelneVel.KernelSystem84.Math.Frame;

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

		/// <summary>
		/// The tcp frame in the base for the axes (A1 to A6, E1 to E6 in deg) and its status; null
		/// when the kernel finds no position.
		/// </summary>
		public virtual IForwardResult TransformForward(double[] axes, BelneVel.KernelSystemWrapper.Math.IFrame baseFrame, BelneVel.KernelSystemWrapper.Math.IFrame tool)
		{
			double[] values = new double[12];
			Array.Copy(axes, values, System.Math.Min(axes.Length, values.Length));
			Frame position = new Frame();
			int status = 0;
			ROBOT_RETVAL robotRetVal = Module1.Trafo_Forward(
				(CRobot*)this.robot.GetUnmanaged(), values, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), position.GetUnmanaged(), &status);
			return robotRetVal == ROBOT_RETVAL.RET_OK ? new ForwardResult(position, status) : null;
		}

		/// <summary>
		/// The twelve axis values (deg) for the tcp frame in the base with the given status and
		/// external axes; null when the position cannot be reached.
		/// </summary>
		public virtual double[] TransformBackward(BelneVel.KernelSystemWrapper.Math.IFrame position, double[] extAxes, int status, BelneVel.KernelSystemWrapper.Math.IFrame baseFrame, BelneVel.KernelSystemWrapper.Math.IFrame tool)
		{
			double[] external = new double[6];
			Array.Copy(extAxes, external, System.Math.Min(extAxes.Length, external.Length));
			double[] axes = new double[12];
			ROBOT_RETVAL robotRetVal = Module1.Trafo_Backward(
				(CRobot*)this.robot.GetUnmanaged(), ((Frame)position).GetUnmanaged(), external, status, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), axes);
			return robotRetVal == ROBOT_RETVAL.RET_OK ? axes : null;
		}
	}
}
