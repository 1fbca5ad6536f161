namespace BelneVel.KRCModel.Robot
{
	using System;

	/// <summary>
	/// Überwacht Overrideänderungen.
	/// </summary>
	public class OverrideChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new override value, taken unchanged from the sender.
		/// </summary>
		public readonly int NewOverride;

		/// <summary>
		/// neuer Override.
		/// </summary>
		public OverrideChangedEventArgs(int newOverride)
		{
			this.NewOverride = newOverride;
		}
	}
}
