using System;
using System.Threading.Tasks;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Motion execution for a submit interpreter that rejects all motion calls, but forwards the stop robot
	/// feature of the original motion execution (to be able to stop robot movements induced by the advance
	/// run interpreter).
	/// </summary>
	public class SubmitMotionExecution : ISubmitMotionExecution
	{
		/// <summary>
		/// This flag makes Dispose unsubscribe only once.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Initializes a new <see cref="SubmitMotionExecution"/>.
		/// </summary>
		/// <param name="originalMotion">Original motion.</param>
		private SubmitMotionExecution(IMotionExecution originalMotion)
		{
			OriginalMotion = originalMotion;
			// The stop feature is optional. When the original execution does not implement it, the
			// stop calls throw NotSupportedException.
			OriginalStopRobotFeature = originalMotion as IMotionFeatureStopRobot;

			if (OriginalStopRobotFeature != null)
			{
				// This subscription keeps the instance reachable from the original execution until
				// Dispose removes it.
				OriginalStopRobotFeature.IsRobotStoppedChanged += OnOriginalMotionIsRobotStoppedChanged;
			}
		}

		/// <summary>
		/// Occurs when the interpreter has generated errors.
		/// </summary>
		public event EventHandler<ErrorsOccurredEventArgs> ErrorsOccurred;

		/// <summary>
		/// Occurs when the interpreter has generated event messages.
		/// </summary>
		public event EventHandler<EventsOccurredEventArgs> EventsOccurred;

		/// <summary>
		/// Occurs when the interpreter has generated messages.
		/// </summary>
		public event EventHandler<MessagesOccurredEventArgs> MessagesOccurred;

		/// <summary>
		/// Occurs when the interpreter has changed its position.
		/// </summary>
		public event EventHandler<PositionChangedEventArgs> PositionChanged;

		/// <summary>
		/// Occurs when the interpreter has reached a new target.
		/// </summary>
		public event EventHandler<TargetReachedEventArgs> TargetReached;

		/// <summary>
		/// Occurs when the value of <see cref="IsRobotStopped" /> has changed.
		/// </summary>
		public event EventHandler IsRobotStoppedChanged;

		/// <summary>
		/// Gets value that indicated the robot system stop was activated.
		/// </summary>
		public bool IsRobotStopped => OriginalStopRobotFeature?.IsRobotStopped ?? false;

		/// <summary>
		/// Stops the robot movement.
		/// </summary>
		/// <param name="type">Robot stop type.</param>
		/// <returns>Value that indicates the allowance to call this method again.</returns>
		public bool StopRobot(RobotStopType type)
		{
			if (OriginalStopRobotFeature == null)
			{
				throw new NotSupportedException("Stopping robot is not supported by this motion execution.");
			}

			// Stop requests are passed on even though motions are rejected, so robot movement
			// started by the advance run interpreter can still be stopped.
			return OriginalStopRobotFeature.StopRobot(type);
		}

		/// <summary>
		/// Releases the robot stop.
		/// </summary>
		public void ReleaseRobotStop()
		{
			if (OriginalStopRobotFeature == null)
			{
				throw new NotSupportedException("Releasing robot stop is not supported by this motion execution.");
			}

			OriginalStopRobotFeature.ReleaseRobotStop();
		}

		/// <summary>
		/// Performs the application-defined tasks.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Continues the motion.
		/// </summary>
		public void Continue()
		{
		}

		/// <summary>
		/// Stops the motion.
		/// </summary>
		public void Stop()
		{
		}

		#region Members for IMotionExecution

		/// <summary>
		/// Resets the motion.
		/// </summary>
		public void Reset()
		{
		}

		/// <summary>
		/// Brakes the path.
		/// </summary>
		/// <param name="brakeMode">Brake mode.</param>
		/// <returns>Task.</returns>
		public Task BrakePath(BrakeMode brakeMode)
		{
			// A background program may not brake the path.
			throw new SubmitMotionException();
		}

		/// <summary>
		/// Continues the path.
		/// </summary>
		public void ContinuePath()
		{
			throw new SubmitMotionException();
		}

		/// <summary>
		/// Gets the current cartesian position.
		/// </summary>
		public IE6Pos GetCurrentCartesianPosition()
		{
			// No position is known here. Callers get null and must handle it.
			return null;
		}

		/// <summary>
		/// Gets the current joint positions.
		/// </summary>
		public IE6Axis GetCurrentJointPositions()
		{
			return null;
		}

		/// <summary>
		/// Executes the motion block.
		/// </summary>
		/// <param name="motionBlock">Motion block.</param>
		public void Execute(IMotionCommandBlock motionBlock)
		{
			// Every attempt to run a motion block raises the interpreter error that marks a motion
			// from a background program.
			throw new SubmitMotionException();
		}

		#endregion

		#region Members for submit interpreter

		/// <summary>
		/// Gets the original motion execution.
		/// </summary>
		public IMotionExecution OriginalMotion { get; }

		/// <summary>
		/// Gets the original stop robot feature.
		/// </summary>
		public IMotionFeatureStopRobot OriginalStopRobotFeature { get; }

		/// <summary>
		/// Creates a new <see cref="SubmitMotionExecution "/> for the <see cref="IMotionExecution"/>.
		/// </summary>
		/// <param name="originalMotionExecution">Original motion execution.</param>
		public static SubmitMotionExecution ForMotionExecution(IMotionExecution originalMotionExecution)
		{
			return new SubmitMotionExecution(originalMotionExecution);
		}

		/// <summary>
		///   Releases resources associated with an instance of the
		///   <see cref="SubmitMotionExecution" /> class, optionally freeing managed
		///   resources.
		/// </summary>
		/// <param name="disposing">
		///   Indicates whether to free both managed and unmanaged
		///   resources(<see langword="true" />) or only unmanaged resources
		///   (<see langword="false" />).
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// A second call skips the removal, and disposed stays true afterwards.
			if ((!disposed) && (OriginalStopRobotFeature != null))
			{
				OriginalStopRobotFeature.IsRobotStoppedChanged -= OnOriginalMotionIsRobotStoppedChanged;
			}

			disposed = true;
		}

		/// <summary>
		/// Triggered when the original motion execution raise an event for "IsRobotStoppedChanged".
		/// </summary>
		/// <param name="sender">Sender object.</param>
		/// <param name="e">Event arguments.</param>
		private void OnOriginalMotionIsRobotStoppedChanged(object sender, EventArgs e)
		{
			// The event is raised again with this object as the sender, so subscribers never see
			// the original execution as sender.
			IsRobotStoppedChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
