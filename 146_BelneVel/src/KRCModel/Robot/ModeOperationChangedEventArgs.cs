namespace BelneVel.KRCModel.Robot
{
	using System;

	/// <summary>
	/// Überwacht Änderungen der Betriebsart.
	/// </summary>
	public class ModeOperationChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Holds only the new mode; the previous one is not passed.
		/// </summary>
		public readonly OperationModes NewModeOp;

		/// <summary>
		/// neue Betriebsart.
		/// </summary>
		public ModeOperationChangedEventArgs(OperationModes newModeOp)
		{
			this.NewModeOp = newModeOp;
		}
	}
}
