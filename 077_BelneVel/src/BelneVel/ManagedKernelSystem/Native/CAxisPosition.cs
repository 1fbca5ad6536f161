using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Native axis position: A1 to A6, then the external axes record at offset 48.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 104), NativeCppClass, UnsafeValueType]
public struct CAxisPosition
{
}
