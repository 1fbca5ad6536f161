namespace LanviTix.ProgrammingCore.Execution.Helper
{
  using System;
  /// <summary>
  /// Extensions for the <see cref="TelveVo.Create3D.IRrsMotionController" /> interface.
  /// </summary>
  internal static class DataReceiverExtensions
  {
    /// <summary>
    /// Gets the elapsed time tracked by the interpolation data receiver.
    /// </summary>
    /// <param name="rrsMotionController">The RRS motion controller.</param>
    /// <param name="reset">If set to <c>true</c>, the time is reset to zero.</param>
    /// <returns>
    /// The elapsed time.
    /// </returns>
    public static TimeSpan GetCurrentTime(this TelveVo.Create3D.IRrsMotionController rrsMotionController, bool reset)
    {
      // A receiver that is not a TimeTracker, or none at all, yields zero, not an exception.
      TimeTracker interpolationDataReceiver = rrsMotionController.InterpolationDataReceiver as TimeTracker;
      if (interpolationDataReceiver == null)
        return TimeSpan.Zero;
      // The time is read before the reset, so a reset call still returns the time elapsed up to
      // that point.
      TimeSpan time = interpolationDataReceiver.GetTime();
      if (reset)
        interpolationDataReceiver.Reset();
      return time;
    }
    /// <summary>
    /// Resets the <see cref="T:LanviTix.ProgrammingCore.Execution.Helper.TimeTracker"/>.
    /// </summary>
    /// <param name="rrsMotionController">The RRS motion controller.</param>
    public static void ResetTimeTracker(this TelveVo.Create3D.IRrsMotionController rrsMotionController)
    {
      TimeTracker interpolationDataReceiver = rrsMotionController.InterpolationDataReceiver as TimeTracker;
      // Does nothing when the receiver is not a TimeTracker.
      interpolationDataReceiver?.Reset();
    }
  }
}
