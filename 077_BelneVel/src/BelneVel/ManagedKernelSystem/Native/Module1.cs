/*
 * Declares the P/Invoke entry points of the native kernel library: creating and destroying the
 * robot model, license check, machine data loading, tool and base, forward and backward
 * transformation, messages, and the base and message records that SwigUtils forwards to. Every
 * pointer is a raw native block owned by a managed wrapper, and strings go in as null-terminated
 * ANSI bytes the caller has prepared. Nothing here checks results, so callers turn return codes
 * into exceptions or into the end of a loop.
 */
using System.Runtime.InteropServices;
using BelneVel.KernelSystem.Mada;

/// <summary>
/// Calls into the native kinematics kernel (LibraryName, the controller's kernel software, which
/// is installed beside this assembly). A missing library surfaces at the first call as
/// DllNotFoundException naming it.
/// </summary>
internal static unsafe class Module1
{
    /// <summary>
    /// Every declaration below names this constant, so the library file name is set in this one
    /// place.
    /// </summary>
    public const string LibraryName = "BelneVel.ManagedKernelSystem.Native.dll";

    [DllImport(LibraryName)]
    public static extern CRobot* CRobot_Create();

    [DllImport(LibraryName)]
    public static extern void CRobot_Destroy(CRobot* robot);

    [DllImport(LibraryName)]
    public static extern void CRobot_CheckLicense(CRobot* robot, sbyte* licensePath);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CRobot_LoadMada(CRobot* robot, sbyte* madaDir, sbyte* configDir, sbyte* robotInfoDir, sbyte* motorDir);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CRobot_SetTool(CRobot* robot, ml_CFrame* tool);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CRobot_SetBase(CRobot* robot, ml_CFrame* baseFrame);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CRobot_Forward(CRobot* robot, CAxisPosition* axes, CCartesianPosition* result);

    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CRobot_Backward(CRobot* robot, CCartesianPosition* position, CAxisPosition* previous, ml_CFrame* tool, CKrcBase* baseFrame, CAxisPosition* result);

    /// <summary>
    /// Robot.GetAllMessages treats any nonzero return as the end of the message list.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern int CRobot_GetMessage(CRobot* robot, uint number, CKrcMessage* message);

    /// <summary>
    /// Configures the transformation of the robot.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE uy(CRobot* robot);

    /// <summary>
    /// Unlike CRobot_Forward, this takes the axes as a plain double array instead of an axis record
    /// and returns an int instead of a ROBOT_RETURN_TYPE.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern int CTrafo_Forward(CRobot* robot, double* axes, CKrcBase* baseFrame, ml_CFrame* tool, ml_CFrame* result);

    /// <summary>
    /// The caller provides the external axes and status as input and the result array for the axis
    /// values; all buffers stay with the caller.
    /// </summary>
    [DllImport(LibraryName)]
    public static extern ROBOT_RETURN_TYPE CTrafo_Backward(CRobot* robot, ml_CFrame* position, double* extAxes, int status, CKrcBase* baseFrame, ml_CFrame* tool, double* result);

    [DllImport(LibraryName)]
    public static extern CKrcBase* CKrcBase_Create(CKrcBase* p);

    [DllImport(LibraryName)]
    public static extern CKrcBase* CKrcBase_Create(CKrcBase* p, CKrcBase* source);

    [DllImport(LibraryName)]
    public static extern void CKrcBase_Destroy(CKrcBase* p);

    [DllImport(LibraryName)]
    public static extern CKrcMessage* CKrcMessage_Create(CKrcMessage* p);

    [DllImport(LibraryName)]
    public static extern int CKrcMessage_GetKrcMsgNo(CKrcMessage* p);

    [DllImport(LibraryName)]
    public static extern ushort CKrcMessage_GetInternalStateMsgNo(CKrcMessage* p);

    [DllImport(LibraryName)]
    public static extern sbyte* CKrcMessage_GetKrcMsgShortTxt(CKrcMessage* p);

    [DllImport(LibraryName)]
    public static extern sbyte* CKrcMessage_GetParameter(CKrcMessage* p, int index);
}
