/*
 * Keeps the state of the latest motion and a running average of completed motion durations, fed by
 * trace entries through either Update overload. Only completed motions add to the average.
 * In-progress updates change the flags and, for a TraceEntry, the last duration.
 */
using System;
using BelneVel.KrlInterpreter.Tracing;

namespace LanviTix.ProgrammingCore.Debugging
{
	public class MotionSummary
	{
		#region Public Constructors

		public MotionSummary()
		{
			AverageDuration = new TimeSpanAverage();
		}

		private MotionSummary(TimeSpanAverage averageDuration, TimeSpan lastDuration, bool isActive, bool isActiveWithRobotStopped)
		{
			AverageDuration = averageDuration;
			LastDuration = lastDuration;
			IsActive = isActive;
			IsActiveWithRobotStopped = isActiveWithRobotStopped;
		}

		#endregion

		#region Public Properties

		public TimeSpanAverage AverageDuration { get; }

		public TimeSpan LastDuration { get; private set; }

		public bool IsActive { get; private set; }

		public bool IsActiveWithRobotStopped { get; private set; }

		#endregion

		#region Public Methods

		public object Clone()
		{
			return new MotionSummary(AverageDuration, LastDuration, IsActive, IsActiveWithRobotStopped);
		}

		public void Update(TraceEntry motionEntry)
		{
			// With no motions, the flags and last duration reset while the average is left as it
			// is.
			if (motionEntry.Motions.Count == 0)
			{
				IsActive = false;
				IsActiveWithRobotStopped = false;
				LastDuration = TimeSpan.Zero;
				return;
			}

			if (motionEntry.AreAllMotionsCompleted())
			{
				IsActive = false;
				IsActiveWithRobotStopped = false;

				LastDuration = motionEntry.GetMotionTime();
				AverageDuration.Update(LastDuration);
				return;
			}
			
			// Still running: the elapsed time is shown but not averaged, and robot-stopped is
			// reported only when no motion is active.
			LastDuration = motionEntry.GetMotionTime();
			IsActive = motionEntry.ContainsActiveMotion();
			IsActiveWithRobotStopped = !IsActive && motionEntry.ContainsActiveRobotStoppedMotion();
		}

		public void Update(MotionTraceEntry motionTraceEntry)
		{
			if (motionTraceEntry.State == MotionState.Completed)
			{
				IsActive = false;
				IsActiveWithRobotStopped = false;

				// A completed entry without a duration counts as zero in the average.
				LastDuration = motionTraceEntry.Duration ?? default;
				AverageDuration.Update(LastDuration);
				return;
			}
			
			// Any state other than Running or RobotStopped clears both flags; LastDuration keeps
			// its previous value.
			IsActive = motionTraceEntry.State == MotionState.Running;
			IsActiveWithRobotStopped = motionTraceEntry.State == MotionState.RobotStopped;
		}

		public override string ToString()
		{
			return $"IsActive: {IsActive}, IsActiveWithRobotStopped: {IsActiveWithRobotStopped}, LastDuration: {LastDuration}";
		}
		
		#endregion
	}
}
