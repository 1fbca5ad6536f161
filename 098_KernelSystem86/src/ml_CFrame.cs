/// <summary>
/// Native 96-byte frame layout; AssignFrom fills this1 from src through the same Module1.tq call
/// that Frame's copying constructor uses.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 96)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
public struct ml_CFrame
{
	[System.Runtime.CompilerServices.SpecialName]
	public unsafe static void AssignFrom(ml_CFrame* this1, ml_CFrame* src)
	{
		Module1.tq(this1, src);
	}
}
