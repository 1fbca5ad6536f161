[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 112)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct CCartesianPosition
{
	/// <summary>
	/// Copy-assigns one native Cartesian position of 112 bytes into another.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void AssignFrom(CCartesianPosition* this1, CCartesianPosition* source)
	{
		Module1.pe(this1, source);
	}
}
