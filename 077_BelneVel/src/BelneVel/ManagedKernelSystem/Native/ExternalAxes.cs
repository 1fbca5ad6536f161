using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native external axes record: E1 to E6 (the invalid marker where unset).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass, UnsafeValueType]
public struct ExternalAxes
{
}
