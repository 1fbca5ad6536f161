namespace LanviTix.ProgrammingCore.RoboTeam
{
	using System;
	using TelveVo.Create3D;

	/// <summary>
	/// Event arguments for network member related events.
	/// </summary>
	public class NetworkMemberEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of <see cref="NetworkMemberEventArgs"/>.
		/// </summary>
		public NetworkMemberEventArgs(ISimComponent component)
		{
			// Null is accepted and shows as an empty component in ToString.
			Component = component;
		}

		/// <summary>
		/// Gets the component affected by the event.
		/// </summary>
		public ISimComponent Component { get; }

		/// <summary>
		/// Gets a string representation of the network event argument.
		/// </summary>
		public override string ToString()
		{
			return $"Component: {Component}";
		}
	}
}
