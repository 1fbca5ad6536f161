using System.ComponentModel.DataAnnotations;

namespace Landalia.Trace.Core
{
	/// <summary>
	/// Enumeration of the most common trace channel groups
	/// </summary>
	public enum CommonChannelGroups
	{
		/// <summary>
		/// Axis Position
		/// </summary>
		[Display(Name = "Axis Position")]
		AxisPosition,

		/// <summary>
		/// Axis Velocity
		/// </summary>
		[Display(Name = "Axis Velocity")]
		AxisVelocity,

		/// <summary>
		/// Axis Acceleration
		/// </summary>
		[Display(Name = "Axis Acceleration")]
		AxisAcceleration,

		/// <summary>
		/// TCP Position
		/// </summary>
		[Display(Name = "TCP Position")]
		TCPPosition,

		/// <summary>
		/// TCP Velocity
		/// </summary>
		[Display(Name = "TCP Velocity")]
		TCPVelocity,

		/// <summary>
		/// TCP Acceleration
		/// </summary>
		[Display(Name = "TCP Acceleration")]
		TCPAcceleration,

		/// <summary>
		/// BBRA
		/// </summary>
		[Display(Name = "BBRA")]
		BBRA
	}
}
