namespace BelneVel.KRCModel.Robot.IOControl
{
	using System;

	/// <summary>
	/// The controller's I/O data list has changed.
	/// </summary>
	public class DataListChangedEventArgs : EventArgs
	{
	}
}
