namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
	using System;

	/// <summary>
	/// Provides data for DataChanged event.
	/// </summary>
	public class PlausibilityErrorResolvedEventArgs : DataChangedEventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		public PlausibilityErrorResolvedEventArgs(string controllerId) : base(controllerId)
		{
		}

		#endregion
	}

	/// <summary>
	/// Provides data for DataChanged event.
	/// </summary>
	public class DataChangedEventArgs : EventArgs
	{
		#region Constructors

		/// <param name="controllerId">Controller id.</param>
		protected DataChangedEventArgs(string controllerId)
		{
			// The constructor is protected, so only derived types such as
			// PlausibilityErrorResolvedEventArgs can be created.
			ControllerId = controllerId;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the Controller id.
		/// </summary>
		public string ControllerId { get; }

		#endregion
	}
}
