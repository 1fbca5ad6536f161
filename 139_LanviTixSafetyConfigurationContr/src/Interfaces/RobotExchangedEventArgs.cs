namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Provides data for DataChanged event.
	/// </summary>
	public class RobotExchangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerIds">Controller ids.</param>
		public RobotExchangedEventArgs(IEnumerable<string> controllerIds)
		{
			// The sequence is kept by reference and not enumerated here, so a lazy source is
			// evaluated again by each reader.
			ControllerIds = controllerIds;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller ids.
		/// </summary>
		public IEnumerable<string> ControllerIds { get; }

		#endregion
	}
}
