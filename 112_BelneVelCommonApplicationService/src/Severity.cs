using System;

namespace BelneVel.Common.ApplicationServices
{
	/// <summary> 
	/// Identifies the level of the massage.
	/// </summary>
	[Flags]
	public enum Severity
	{
		/// <summary> 
		/// Information.
		/// </summary>
		Info = 0,

		/// <summary> 
		/// Warning.
		/// </summary>
		Warning = 1,

		/// <summary> 
		/// Error.
		/// </summary>
		Error = 2
	}
}
