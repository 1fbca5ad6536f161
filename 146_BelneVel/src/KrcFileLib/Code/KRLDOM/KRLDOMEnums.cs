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
		Spline			= 16,
		// Fold states and levels the VW code generator (221) sets on the folds it builds. Its VW
		// folds are written ";%{PE}" like the VW sources it reads, so these two name the P and E
		// letters of that version:
		OnlyCollapseMode	= Parent,
		KrlStatement		= Expert,
		Closed			= 128,
		Folded			= Closed,
		Expanded		= 256,
		ExpandedOnOpen	= 512,
		ClosedContainer	= 1024,
		ClosedContainerOnClose	= 2048,
		Anonymous		= 4096,
		Start			= 8192,
		End				= 16384,
		HexStart		= 32768,
		HexEnd			= 65536,
		Static			= 131072,
		Visible			= 262144,
		Level			= 524288,
		FoldLevel3		= 1048576,
		FoldLevel5		= 2097152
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
