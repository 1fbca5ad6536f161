using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native vector of three doubles x, y, z.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass, UnsafeValueType]
public struct ml_CVector3
{
}
