using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native message record of the kernel: number, state number, short text and parameters.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 556), NativeCppClass, UnsafeValueType]
public struct CKrcMessage
{
}
