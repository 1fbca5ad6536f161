#region Using Directives

using System;

using BelneVel.KernelSystemWrapper.Trafo;

using KRCWrapperMada = BelneVel.KernelSystem82.Mada;
using Frame = BelneVel.KernelSystem82.Math.Frame;

#endregion // Using Directives


namespace BelneVel.KernelSystem82.Trafo
{
   #region Class Declaration

   public class Transformations : ITransformations
   {
      #region Fields

      private KRCWrapperMada.Robot robot;

      #endregion // Fields

      #region Constructor

      /// <summary>
      /// Construction performs native setup; throws InvalidOperationException only for an exhausted
      /// buffer or a checksum error, while any other native return value is accepted without error.
      /// </summary>
      public unsafe Transformations(BelneVel.KernelSystemWrapper.Mada.IRobot robot)
      {
         // The cast requires the kernel 8.2 Robot type; any other IRobot implementation throws
         // InvalidCastException.
         KRCWrapperMada.Robot mRobot = (KRCWrapperMada.Robot)robot;
         this.robot = mRobot;

         ROBOT_RETVAL RetVal;

         RetVal = Module1.ry((CRobot*)mRobot.GetUnmanaged());

         // All other return values, including other failures, let construction complete.
         if ((RetVal == ROBOT_RETVAL.RRLOC_TBUFF_EXHAUST) || (RetVal == ROBOT_RETVAL.RRLOC_CHECK_SUM))
         {
            throw new System.InvalidOperationException("Error configuring Trafo");
         }
      }

      #endregion // Constructor

      #region Methods

      /// <summary>
      /// The tcp frame in the base for the axes (A1 to A6, E1 to E6 in deg) and its status; null
      /// when the kernel finds no position.
      /// </summary>
      public virtual unsafe IForwardResult TransformForward(double[] axes, BelneVel.KernelSystemWrapper.Math.IFrame baseFrame, BelneVel.KernelSystemWrapper.Math.IFrame tool)
      {
         double[] values = new double[12];
         Array.Copy(axes, values, System.Math.Min(axes.Length, values.Length));
         Frame position = new Frame();
         int status = 0;
         ROBOT_RETVAL RetVal = Module1.Trafo_Forward(
            (CRobot*)robot.GetUnmanaged(), values, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), position.GetUnmanaged(), &status);
         return RetVal == ROBOT_RETVAL.RET_OK ? new ForwardResult(position, status) : null;
      }

      /// <summary>
      /// The twelve axis values (deg) for the tcp frame in the base with the given status and
      /// external axes; null when the position cannot be reached.
      /// </summary>
      public virtual unsafe double[] TransformBackward(BelneVel.KernelSystemWrapper.Math.IFrame position, double[] extAxes, int status, BelneVel.KernelSystemWrapper.Math.IFrame baseFrame, BelneVel.KernelSystemWrapper.Math.IFrame tool)
      {
         double[] external = new double[6];
         Array.Copy(extAxes, external, System.Math.Min(extAxes.Length, external.Length));
         double[] axes = new double[12];
         ROBOT_RETVAL RetVal = Module1.Trafo_Backward(
            (CRobot*)robot.GetUnmanaged(), ((Frame)position).GetUnmanaged(), external, status, ((Frame)baseFrame).GetUnmanaged(), ((Frame)tool).GetUnmanaged(), axes);
         return RetVal == ROBOT_RETVAL.RET_OK ? axes : null;
      }

      #endregion // Methods
   }

   #endregion // Class Declaration
}
