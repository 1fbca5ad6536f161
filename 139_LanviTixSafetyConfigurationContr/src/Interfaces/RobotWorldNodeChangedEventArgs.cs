namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;
	using TelveVo.Create3D;

	/// <summary>
	/// Event argument for new robot world position.
	/// </summary>
	public class RobotWorldNodeChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		/// <param name="newRobotWorld">New robot world node.</param>
		public RobotWorldNodeChangedEventArgs(string controllerId, ISimNode newRobotWorld)
		{
			// Neither argument is validated, so handlers must allow for a null node.
			ControllerId = controllerId;
			NewRobotWorld = newRobotWorld;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		/// <summary>
		/// Gets the new robot world node.
		/// </summary>
		public ISimNode NewRobotWorld { get; }

		#endregion
	}
}
