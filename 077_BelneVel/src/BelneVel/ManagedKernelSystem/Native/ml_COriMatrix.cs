using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native 3-by-3 orientation matrix of nine doubles, row by row.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass, UnsafeValueType]
public struct ml_COriMatrix
{
}
