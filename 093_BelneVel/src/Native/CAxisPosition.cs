using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native axis position of the kernel: robot and external axes with their validity.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 104), NativeCppClass, UnsafeValueType]
public struct CAxisPosition
{
}
