/*
 * Declares the robot facade. It exposes sub-interfaces for interpreters, IOControl, Kcp,
 * KRLVariables, Movement and Rdc, along with drive readiness, override and jog override, operation
 * mode, jog mode and precision robot mode. It also holds identity values such as the name, serial
 * number and runtime, the latter two with backup copies. Change events accompany the drive state,
 * both overrides, jog mode, operation mode, color and name.
 */
using System.Drawing;

using BelneVel.KRCModel.Robot.Interpreter;
using BelneVel.KRCModel.Robot.IOControl;
using BelneVel.KRCModel.Robot.Kcp;
using BelneVel.KRCModel.Robot.Movement;
using BelneVel.KRCModel.Robot.Rdc;
using BelneVel.KRCModel.Robot.Variables;

namespace BelneVel.KRCModel.Robot
{
    public delegate void DriveStateChangedEventHandler(object sender, DriveStateChangedEventArgs e);
    public delegate void ModeOperationChangedEventHandler(object sender, ModeOperationChangedEventArgs e);
    public delegate void OverrideChangedEventHandler(object sender, OverrideChangedEventArgs e);
    public delegate void RobotNameChangedEventHandler(object sender, RobotNameChangedEventArgs e);

    public interface IRobot
    {
        event DriveStateChangedEventHandler DriveStateChanged;
        event OverrideChangedEventHandler JogOverrideChanged;
        event System.EventHandler ManualJogModeChanged;
        event ModeOperationChangedEventHandler ModeOperationChanged;
        event OverrideChangedEventHandler OverrideChanged;
        event System.EventHandler RobotColorChanged;
        event RobotNameChangedEventHandler RobotNameChanged;

        Color Color { get; set; }

        bool DrivesReady { get; }

        IInterpreters Interpreters { get; }

        IIOControl IOControl { get; }

        bool IsFullyAdjusted { get; }
        bool IsPrecisionRobot { get; }

        int JogOverride { get; }

        IKcp Kcp { get; }

        string KernelSystemInfo { get; }

        IKRLVariables KRLVariables { get; }

        ManualJogModes ManualJogMode { get; set; }

        OperationModes ModeOperation { get; set; }

        IMovement Movement { get; }

        string Name { get; set; }

        int Override { get; }

        PrecisionRobotModes PrecisionRobotMode { get; }

        IRdc Rdc { get; }

        RobotNameChangedEventHandler RobotNameChangedEvent { get; }

        int Runtime { get; set; }

        int RuntimeBackUp { get; set; }

        string SerialNumber { get; set; }

        string SerialNumberBackUp { get; set; }
        string TransformationName { get; set; }
        string TransformationNameMADA { get; }
    }

    /// <summary>
    /// These are flags: All is ByKey | ByMouse, which is 3, so one mode can be tested with a
    /// bitwise and.
    /// </summary>
    [System.Flags]
    public enum ManualJogModes
    {
        None = 0,
        ByKey = 1,
        ByMouse = 2,
        All = ByKey | ByMouse,
    }

    /// <summary>
    /// Unknown is -1, so the default value 0 is T1, not an unknown mode.
    /// </summary>
    public enum OperationModes
    {
        Unknown = -1,
        T1 = 0,
        T2 = 1,
        Aut = 2,
        Ext = 3,
    }

    /// <summary>
    /// Here the default value 0 is None, and Unknown is moved to -1.
    /// </summary>
    public enum PrecisionRobotModes
    {
        Unknown = -1,
        None = 0,
        Active = 1,
        Inactive = 2,
    }
}
