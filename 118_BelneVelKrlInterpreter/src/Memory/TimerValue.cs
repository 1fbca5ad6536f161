/*
 * Starts a stopwatch on construction and reports elapsed milliseconds on each read, serving as
 * "$ROB_TIMER"'s counting source.
 */
using System.Diagnostics;

namespace BelneVel.KrlInterpreter.Memory
{
  internal class TimerValue
  {
    /// <summary>
    /// The timer.
    /// </summary>
    private readonly Stopwatch stopwatch;

    public TimerValue()
    {
      stopwatch = new Stopwatch();
      stopwatch.Start();
    }

    public object GetValue()
    {
      return stopwatch.ElapsedMilliseconds;
    }
  }
}
