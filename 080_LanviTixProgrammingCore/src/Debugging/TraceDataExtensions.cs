using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Debugging.Timers;
using LanviTix.ProgrammingCore.Properties;
using BelneVel.KrlInterpreter.Tracing;

namespace LanviTix.ProgrammingCore.Debugging
{
  public static class TraceDataExtensions
  {
    /// <summary>
    /// Formats the time using <see cref="System.Globalization.CultureInfo.InvariantCulture"/>.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <returns>The formatted time.</returns>
    public static string FormatDefault(this TimeSpan timeSpan)
    {
      return FormatDefault(timeSpan, false);
    }

    /// <summary>
    /// Formats the time using <see cref="System.Globalization.CultureInfo.InvariantCulture"/>.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <param name="includeUnit">A value indication whether the unit should be included (<b>true</b>) or not (<b>false</b>).</param>
    /// <returns>The formatted time.</returns>
    public static string FormatDefault(this TimeSpan timeSpan, bool includeUnit)
    {
      // The invariant culture always gives a dot separator and three decimals, for example 1.5 s
      // becomes "1.500". Negative spans keep their minus sign.
      return includeUnit
        ? timeSpan.TotalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + " s"
        : timeSpan.TotalSeconds.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats the time using <see cref="System.Globalization.CultureInfo.InvariantCulture"/>.
    /// </summary>
    /// <param name="timeSpan">The time span.</param>
    /// <param name="includeUnit">A value indication whether the unit should be included (<b>true</b>) or not (<b>false</b>).</param>
    /// <returns>The formatted time.</returns>
    public static string FormatDefault(this CalculatedTimeSpan timeSpan, bool includeDetails, bool includeUnit)
    {
      // A positive wait-for time makes the whole total approximate, so it is prefixed with "~",
      // for example "~2.500 s".
      var prefix = timeSpan.WaitForTime > TimeSpan.Zero ? "~" : String.Empty;
      return includeDetails
        ? prefix + timeSpan.Total.FormatDefault(includeUnit) + timeSpan.FormatDetails(includeUnit)
        : prefix + timeSpan.Total.FormatDefault(includeUnit);
    }

    /// <summary>
    /// Gets a value whether all <see cref="MotionTraceEntry"/>s are completed in this <see cref="TraceEntry"/>.
    /// </summary>
    /// <param name="traceEntry">The trace entry.</param>
    /// <returns>A value indicating whether all <see cref="MotionTraceEntry"/>s are completed (<b>true</b>) or not (<b>false</b>).</returns>
    public static bool AreAllMotionsCompleted(this TraceEntry traceEntry)
    {
      // All returns true for an entry with no motions, so an entry without motions counts as
      // completed.
      return traceEntry.Motions.All(m => m.State == MotionState.Occurrent);
    }

    /// <summary>
    /// Gets a value whether this <see cref="TraceEntry"/> contains at least one <see cref="MotionTraceEntry"/>
    /// that is active while the robot is stopped.
    /// </summary>
    /// <param name="traceEntry">The trace entry.</param>
    /// <returns>A value indicating whether the <b>active</b> <see cref="MotionTraceEntry"/> is available (<b>true</b>) or not (<b>false</b>).</returns>
    public static bool ContainsActiveRobotStoppedMotion(this TraceEntry traceEntry)
    {
      return traceEntry.Motions.Any(m => m.State == MotionState.ActiveAndRobotStopped);
    }

    /// <summary>
    /// Gets a value whether this <see cref="TraceEntry"/> contains at least one <see cref="MotionTraceEntry"/>
    /// that is currently active.
    /// </summary>
    /// <param name="traceEntry">The trace entry.</param>
    /// <returns>A value indicating whether the <b>active</b> <see cref="MotionTraceEntry"/> is available (<b>true</b>) or not (<b>false</b>).</returns>
    public static bool ContainsActiveMotion(this TraceEntry traceEntry)
    {
      return traceEntry.Motions.Any(m => m.State == MotionState.Active);
    }

    /// <summary>
    /// Gets the total time of all motions in this <see cref="TraceEntry"/>.
    /// </summary>
    /// <param name="traceEntry">The trace entry.</param>
    /// <returns>The total time.</returns>
    public static TimeSpan GetMotionTime(this TraceEntry traceEntry)
    {
      // Only completed (Occurrent) motions are summed, and a missing duration counts as zero.
      // Summing ticks as long keeps full precision; for example, 1.5 s and 0.25 s give 17,500,000
      // ticks, which is 1.75 s.
      return
        TimeSpan.FromTicks(
          traceEntry.Motions.Where(t => t.State == MotionState.Occurrent)
            .Sum(t => t.Duration.GetValueOrDefault().Ticks));
    }

    /// <summary>
    /// Builds the bracketed breakdown appended after the total, for example " (Motion 1.200 s,
    /// Trigger 0.300 s)". Each part appears only when its time is above zero, so an all-zero
    /// breakdown yields an empty string rather than "()".
    /// </summary>
    public static string FormatDetails(this CalculatedTimeSpan time, bool includeUnit)
    {
      var details = new List<string>();
      // Initial is tested with != rather than > like the other parts, so a negative initial time
      // is still listed.
      if (time.Initial != TimeSpan.Zero)
      {
        details.Add(Resources.TimerDetailInitial + " " + time.Initial.FormatDefault(includeUnit));
      }

      if (time.MotionTime > TimeSpan.Zero)
      {
        details.Add(Resources.TimerDetailMotion + " " + time.MotionTime.FormatDefault(includeUnit));
      }

      if (time.TriggerTime > TimeSpan.Zero)
      {
        details.Add(Resources.TimerDetailTrigger + " " + time.TriggerTime.FormatDefault(includeUnit));
      }

      if (time.WaitSecTime > TimeSpan.Zero)
      {
        details.Add(Resources.TimerDetailWaitSec + " " + time.WaitSecTime.FormatDefault(includeUnit));
      }

      if (time.WaitForTime > TimeSpan.Zero)
      {
        // The "~" marks the wait-for time as approximate, matching the prefix that FormatDefault
        // puts on the total when this time is non-zero.
        details.Add(Resources.TimerDetailWaitFor + " ~" + time.WaitForTime.FormatDefault(includeUnit));
      }

      return details.Count == 0 ? String.Empty : " (" + String.Join(", ", details) + ")";
    }
  }
}
