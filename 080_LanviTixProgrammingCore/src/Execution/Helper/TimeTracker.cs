/*
 * Measures execution time from two sources. One is the simulation clock, measured from a start
 * snapshot. The other is the sum of the elapsed times reported by RRS interpolation callbacks.
 * GetTime prefers the RRS sum once any interpolation data has arrived. The joint, cartesian,
 * limit, event and message callbacks are ignored, and the end of each interpolation block is
 * forwarded to the optional callback.
 */
namespace LanviTix.ProgrammingCore.Execution.Helper
{
  using System;
  using TelveVo.Create3D;
  using TelveVo.Create3D.Rrs;

  internal class TimeTracker : IRrsInterpolationDataReceiver
  {
    private readonly Func<TimeSpan> simulationTimeProvider;
    private readonly Action onInterpolationDataEnd;
    private TimeSpan startTime;
    private double elapsed;
    private int interpolationCount;

    public TimeTracker(Func<TimeSpan> simulationTimeProvider, Action onInterpolationDataEnd)
    {
      this.simulationTimeProvider = simulationTimeProvider;
      this.onInterpolationDataEnd = onInterpolationDataEnd;
      this.Reset();
    }

    public TimeSpan RcsTime => TimeSpan.FromMilliseconds(this.elapsed);

    public TimeSpan SimulationTime => this.simulationTimeProvider() - this.startTime;

    public void InterpolationDataBegin(int status, double elapsedTime, bool hasOtherData)
    {
      // Each elapsedTime is treated as milliseconds; for example, three callbacks of 12 give an
      // RcsTime of 36 ms.
      this.elapsed += elapsedTime;
      this.interpolationCount++;
    }

    public void InterpolationDataEnd()
    {
      this.onInterpolationDataEnd?.Invoke();
    }

    public void ReceiveJointData(RrsJointPositionType jointPositions)
    {
    }

    public void ReceiveCartesianData(CartesianTarget cartesianPosition, string configuration)
    {
    }

    public void ReceiveReachedJointLimits(uint jointBitmask)
    {
    }

    public void ReceiveEventData(int getEventStatus, int eventId, double timeTillEvent)
    {
    }

    public void ReceiveMessageData(int getMessageStatus, int severity, string text)
    {
    }

    /// <summary>
    /// With no interpolation callbacks since the last Reset, the simulation clock difference is
    /// returned instead of 0.
    /// </summary>
    public TimeSpan GetTime() => this.interpolationCount == 0
                                   ? this.simulationTimeProvider() - this.startTime
                                   : TimeSpan.FromMilliseconds(this.elapsed);

    public override string ToString()
    {
      return $"RcsTime: {this.RcsTime}, SimulationTime: {this.SimulationTime}";
    }

    public void Reset()
    {
      // Reset takes a new start snapshot. The constructor calls it, so the time provider must
      // already work when the tracker is built.
      this.startTime = this.simulationTimeProvider();
      this.elapsed = 0.0;
      this.interpolationCount = 0;
    }
  }
}
