namespace BelneVel.KRCModel.Robot
{
	using System;

	/// <summary>
	/// Überwachung Antriebsänderung.
	/// </summary>
	public class DriveStateChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The new drive state only; listeners must keep the old one themselves if they need it.
		/// </summary>
		public readonly bool NewDriveState;

		/// <summary>
		/// neuen status Antrieb.
		/// </summary>
		/// <param name="newDriveState">neuer status Antrieb</param>
		public DriveStateChangedEventArgs(bool newDriveState)
		{
			this.NewDriveState = newDriveState;
		}
	}
}
