#region Using Directives

using System;

using BelneVel.KernelSystemWrapper.Trafo;

using KRCWrapperMada = BelneVel.KernelSystem83.Mada;

#endregion // Using Directives


namespace BelneVel.KernelSystem83.Trafo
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
         // The cast requires the kernel 8.3 Robot type; any other IRobot implementation throws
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
   }

   #endregion // Class Declaration
}
