using System;

namespace BelneVel.SignalConnection.Common.Configuration
{
	/// <summary>
	/// Controller product class flags.
	/// </summary>
	[Flags]
	public enum ProductClass
	{
		/// <summary>
		/// Applicable to KR C3 and later.
		/// </summary>
		KRC = 0x01,

		/// <summary>
		/// Applicable to VKR C4 and later.
		/// </summary>
		VKRC = 0x02,

		/// <summary>
		/// Applicable to KR C4 and later.
		/// </summary>
		KRC_SR = 0x04,

		/// <summary>
		/// Applicable to LANDALIA Sunrise controller 1.0 and later.
		/// </summary>
		Sunrise = 0x08
	}
}
