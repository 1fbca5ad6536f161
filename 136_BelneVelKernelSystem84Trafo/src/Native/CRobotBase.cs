using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Handle of the native kernel's robot model (base part).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, UnsafeValueType]
public struct CRobotBase
{
}
