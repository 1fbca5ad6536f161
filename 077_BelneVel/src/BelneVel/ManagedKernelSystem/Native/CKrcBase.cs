using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native base record of the kernel (frame and base type).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 200), NativeCppClass, UnsafeValueType]
public struct CKrcBase
{
}
