using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native ZYX Euler angles A, B, C in degrees.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CEulerZYX
{
}
