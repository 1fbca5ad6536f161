using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.MotionSimulation.Extensions
{
  /// <summary>
  /// Extensions for krl <see cref="IFrame"/>.
  /// </summary>
  public static class IFrameExtensions
  {
    /// <summary>
    /// Get the target frame of a motion command.
    /// </summary>
    /// <param name="motionCommand">Motion command to retrieve the target.</param>
    /// <param name="isHelpPoint">True if the helpPoint should be provided.</param>
    /// <returns>The target frame</returns>
    public static IFrame GetMotionTargetFrame(this IMotionCommand motionCommand, bool isHelpPoint)
    {
      // Order matters only for a command that implements more than one interface, and the first
      // match wins. Any other command type returns null.
      if (motionCommand is ICartesianLinMotionCommand cartesianLin)
      {
        return cartesianLin.CartesianTargetDescription.Target;
      }

      if (motionCommand is ICartesianPtpMotionCommand cartesianPtp)
      {
        return cartesianPtp.CartesianTargetDescription.Target;
      }

      if (motionCommand is ICircMotionCommand circ)
      {
        // Circular moves have a help point as well as an end point. The flag is ignored for linear
        // and PTP moves.
        return isHelpPoint ? circ.HelpTargetDescription.Target : circ.CartesianTargetDescription.Target;
      }

      if (motionCommand is ICartesianSLinMotionCommand sLin)
      {
        return sLin.CartesianTargetDescription.Target;
      }

      if (motionCommand is ICartesianSPtpMotionCommand sPtp)
      {
        return sPtp.CartesianTargetDescription.Target;
      }

      if (motionCommand is ISCircMotionCommand sCirc)
      {
        return isHelpPoint ? sCirc.HelpTargetDescription.Target : sCirc.CartesianTargetDescription.Target;
      }

      return null;
    }
  }
}
