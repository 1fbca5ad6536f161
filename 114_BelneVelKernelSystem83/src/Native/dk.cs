using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native vector seen as its array of three doubles (indexed access).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct dk
{
}
