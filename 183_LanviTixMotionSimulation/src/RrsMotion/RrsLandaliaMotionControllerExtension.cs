using Landalia.Logging;
using LanviTix.ProgrammingCore.Execution;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.MotionSimulation.RrsMotion
{
  /// <summary>
  /// Contains helper functions to initialize a RRS instance in an <see cref="IRrsMotionController"/>.
  /// </summary>
  public static class RrsLandaliaMotionControllerExtension
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<LanviTixMotionExecution>();

    /// <summary>
    /// Sets the initial position of the instance.
    /// </summary>
    /// <param name="motionController">Value of the <see cref="IRrsMotionController"/> to set the initial position.</param>
    /// <param name="initialPosition">Initial position of the instance for the machine to work from. If this is null, <see cref="rrsInstance"/> will be called with no argument to move to RRS default initial position (which shouldn't correspond to any pose)</param>
    /// <param name="rrsInstance">Value of the <see cref="IRrsRobotInstance"/> to set the initial position.</param>
    /// <param name="useCurrentExternalJointValues">Don`t override the external axes</param>
    public static bool SetInitialPosition(this IRrsMotionController motionController, IPositionFrame initialPosition, IRrsRobotInstance rrsInstance, bool useCurrentExternalJointValues)
    {
      if (initialPosition != null)
      {
        // Joint values arrive in degrees and are converted to radians before being handed to the
        // runtime. ToArray copies them, so the source frame is not changed.
        double[] internalValues = initialPosition.InternalJointValues.ToArray();
        for (int i = 0; i < internalValues.Length; i++)
        {
          internalValues[i] = MathHelper.ToRadians(internalValues[i]);
        }
        double[] externalValues;
        if (useCurrentExternalJointValues)
        {
          // The current external axis values are read from a temporary target, which is disposed
          // right away. They are in degrees like the frame values and get the same conversion
          // below.
          using (IMotionTarget currentExternalJointValues = motionController.RobotController.InternalController.CreateTarget())
          {
            externalValues = currentExternalJointValues.GetExternalJointValues();
          }
        }
        else
        {
          externalValues = initialPosition.ExternalJointValues.ToArray();
        }
        for (int i = 0; i < externalValues.Length; i++)
        {
          externalValues[i] = MathHelper.ToRadians(externalValues[i]);
        }
        // This uses motionController's instance, while the null branch uses the rrsInstance
        // parameter. Callers should pass the same instance to both.
        return motionController.RrsRobotInstance.SetInitialPosition(internalValues, externalValues);
      }
      else
      {
        return rrsInstance.SetInitialPosition();
      }
    }

    /// <summary>
    /// Sets the RCS values with the default values.
    /// </summary>
    /// <param name="rrsInstance">Value of the <see cref="IRrsRobotInstance"/> to set the RCS.</param>
    /// <returns><c>true</c> if successful.</returns>
    public static bool ResetAndSetupRcs(this IRrsRobotInstance rrsInstance)
    {
      bool success;
      // Without a valid handle, the runtime is initialized from scratch. Otherwise it is reset at
      // level 0, and the handle is kept.
      if (!rrsInstance.RcsHandle.IsValid)
      {
        success = rrsInstance.Initialize(out int rrsStatus, out int numberOfMessages);
        Logger.Log(() => $"INITIALIZE: {success}, Status={rrsStatus}, NumberOfMessages={numberOfMessages}");
        if (numberOfMessages > 0)
        {
          // Runtime messages are logged even when initialization fails, so the reason for the
          // failure shows up in the log.
          rrsInstance.PrintRcsMessages(numberOfMessages);
        }

        if (!success)
        {
          return false;
        }
      }
      else
      {
        if (!ResetRcs(rrsInstance, 0))
        {
          return false;
        }
      }
      // Defaults are applied only after a successful initialize or reset, and the same step
      // follows both paths.
      success = rrsInstance.SetDefaultValues();
      Logger.Log(() => $"SetDefaultValues: {success}");
      return success;
    }

    /// <summary>
    /// Resets the RCS.
    /// </summary>
    /// <param name="rrsInstance">Value of the <see cref="IRrsRobotInstance"/> to reset.</param>
    /// <param name="resetLevel">Reset Level</param>
    /// <returns><c>True</c> if reset successful</returns>
    public static bool ResetRcs(IRrsRobotInstance rrsInstance, int resetLevel)
    {
      bool success = rrsInstance.Reset(resetLevel, out int rrsStatus, out int numberOfMessages);
      // The status and message count are logged whether or not the reset succeeds.
      Logger.Log(() => $"RESET: {success}, Status={rrsStatus}, NumberOfMessages={numberOfMessages}");
      if (numberOfMessages > 0)
      {
        rrsInstance.PrintRcsMessages(numberOfMessages);
      }
      return success;
    }

    private static void PrintRcsMessages(this IRrsRobotInstance rrsInstance, int numberOfMessages)
    {
      // Runtime message numbers are 1-based, so this runs from 1 to numberOfMessages inclusive.
      // For example, a count of 3 reads messages 1, 2 and 3.
      for (int i = 1; i < numberOfMessages + 1; i++)
      {
        if (!rrsInstance.GetMessage(i, out int rrsStatus, out int severity, out string text))
        {
          Logger.Log(() => $"Failed calling {nameof(IRrsRobotInstance.GetMessage)} with message number {i}, Status={rrsStatus}");
        }
        else
        {
          Logger.Log(() => $"RCS message {i}, {severity}: {text}");
        }
      }
    }
  }
}
