namespace BelneVel.KRCModel.Robot.Movement
{
	using System;

	/// <summary>
	/// The new state of a motion and the position argument of the call that started it.
	/// </summary>
	public class MovementStateChangedEventArgs : EventArgs
	{
		public MovementStateChangedEventArgs(MovementState state, object commandCaller)
		{
			this.State = state;
			this.CommandCaller = commandCaller;
		}

		public MovementState State { get; private set; }

		public object CommandCaller { get; private set; }
	}
}
