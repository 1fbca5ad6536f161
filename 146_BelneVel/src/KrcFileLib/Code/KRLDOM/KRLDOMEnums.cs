using System;

namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	/// <summary>
	/// Direction of a parameter field.
	/// </summary>
	public enum FieldDirections : int
	{
		None	= 0,
		In		= 1,
		Out		= 2
	}

	/// <summary>
	/// Attributes of a fold.
	/// </summary>
	[Flags]
	public enum FoldAttributes : int
	{
		None			= 0,
		Expert			= 1,
		Hidden			= 2,
		Parent			= 4,
		NoLineNumber	= 8,
		Spline			= 16
	}

	/// <summary>
	/// Visibility of a member.
	/// </summary>
	public enum MemberAttributes : int
	{
		/// <summary>
		/// Public is 0 and None is 3, so a default-initialized value means Public, not None.
		/// </summary>
		Public	= 0,
		Extern	= 1,
		Global	= 2,
		None	= 3
	}
}
