/*
 * Gives the native robot model struct member-style methods. Each one pins its own address and
 * passes it to a Module1 kernel function. Depending on the callee, the address is viewed as
 * CRobotBase*, CRobot* or CRobotExpert*. The kernel's code is returned unchanged.
 */
using BelneVel.KernelSystem82;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Handle of the native kernel's robot model (expert part, the whole model).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, UnsafeValueType]
public struct CRobotExpert
{
    public unsafe void checkLicense(sbyte* licensePath)
    {
        // &this is the address of the struct the method runs on, so the call has to go through the
        // kernel's own pointer. Called on a copy, the kernel would receive the copy's address
        // instead.
        fixed (CRobotExpert* p = &this)
        {
            Module1.ul((CRobotBase*)p, licensePath);
        }
    }

    public unsafe ROBOT_RETVAL getKrcMessage(uint number, CKrcMessage* message)
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.vd((CRobotBase*)p, number, message);
        }
    }

    public unsafe ROBOT_RETVAL printDynamicModel()
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.wk(p);
        }
    }

    public unsafe ROBOT_RETVAL setTool(ml_CFrame* tool)
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.ub((CRobot*)p, tool);
        }
    }

    public unsafe ROBOT_RETVAL getTool(ml_CFrame* tool)
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.un((CRobotBase*)p, tool);
        }
    }

    public unsafe ROBOT_RETVAL setBase(ml_CFrame* @base)
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.Robot_SetBase(p, @base);
        }
    }

    public unsafe ROBOT_RETVAL configureTransformation()
    {
        fixed (CRobotExpert* p = &this)
        {
            return Module1.ue((CRobot*)p);
        }
    }
}
