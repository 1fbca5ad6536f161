/*
 * Reports the time of the last user activity and the detection time slice, and raises an event
 * when activity is detected.
 */
using System;

namespace BelneVel.Common.ApplicationServices.SystemEvents {
  public interface IUserActivityDetection {
    DateTime LastUserActivity { get; }
    TimeSpan UserActivityDetectionSlice { get; }
    event EventHandler UserActivityDetected;
  }
}
