using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Handle of the native kernel's robot model (kinematics part).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, UnsafeValueType]
public struct CRobot
{
    /// <summary>
    /// Configures the transformation of this robot in the kernel.
    /// </summary>
    public unsafe ROBOT_RETVAL ConfigureTrafo()
    {
        fixed (CRobot* robot = &this)
        {
            return Module1.Robot_ConfigureTrafo(robot);
        }
    }
}
