/*
 * Declares an activity event along with the time of the last activity and the length of the
 * detection slice.
 */
using System;

namespace BelneVel.KRCModel.UserActivityDetection
{
    public interface IUserActivityDetection
    {
        event EventHandler UserActivityDetected;

        DateTime LastUserActivity { get; }
        TimeSpan UserActivityDetectionSlice { get; }
    }
}
