using System;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// Follows a running program: the statement the interpreter is at and the statement of the
    /// motion being executed.
    /// </summary>
    public interface IProgramDebugger
    {
        /// <summary>Raised when <see cref="CurrentStatement"/> changes.</summary>
        event EventHandler CurrentStatementChanged;

        /// <summary>Raised when <see cref="MotionStatement"/> changes.</summary>
        event EventHandler MotionStatementChanged;

        /// <summary>The statement of the interpreter's current step.</summary>
        IStatement CurrentStatement { get; }

        /// <summary>The statement of the motion being executed.</summary>
        IStatement MotionStatement { get; }

        /// <summary>The program statement of a KRL node of the executed module; null if none.</summary>
        IStatement GetStatement(IKrlNode krlStatement);
    }
}
