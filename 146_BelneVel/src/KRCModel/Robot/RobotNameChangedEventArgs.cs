namespace BelneVel.KRCModel.Robot
{
	using System;

	/// <summary>
	/// änderung der Robotername.
	/// </summary>
	public class RobotNameChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both names are passed in by the sender as given, with no check.
		/// </summary>
		public readonly string NewName;
		public readonly string OldName;

		/// <summary>
		/// neue Robotername.
		/// </summary>
		/// <param name="oldName">alter Robotername</param>
		/// <param name="newName">neuer Robotername</param>
		public RobotNameChangedEventArgs(string oldName, string newName)
		{
			this.NewName = newName;
			this.OldName = oldName;
		}
	}
}
