using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Tracing;
using LanviTix.ProgrammingCore.Properties;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Defines temporarily the methods and properties of IRobotDebugScope.
    /// </summary>
    public interface IRobotDebugScope
    {
        /// <summary>
        /// Occurs when the IsSimulationActive property has changed.
        /// </summary>
        event EventHandler IsSimulationActiveChanged;

        /// <summary>
        /// Occurs when the SimulationState property has changed.
        /// </summary>
        event EventHandler SimulationStateChanged;

        /// <summary>
        /// Occurs when the CurrentKrlController is changed.
        /// </summary>
        event EventHandler CurrentKrlControllerChanged;

        /// <summary>
        /// Occurs when the CurrentKrlInterpreters list changes.
        /// </summary>
        event EventHandler CurrentKrlInterpretersChanged;

        /// <summary>
        /// Gets the ISimComponent representing the robot.
        /// </summary>
        ISimComponent RobotComponent { get; }

        /// <summary>
        /// Gets the list of IInterpreterDebugScopes.
        /// </summary>
        IReadOnlyList<IInterpreterDebugScope> InterpreterDebugScopes { get; }

        /// <summary>
        /// Gets a value indicating whether the simulation is active.
        /// </summary>
        bool IsSimulationActive { get; }

        /// <summary>
        /// Gets the current SimulationState.
        /// </summary>
        SimulationState SimulationState { get; }

        /// <summary>
        /// Gets the current IKrlController.
        /// </summary>
        IKrlController CurrentKrlController { get; }

        /// <summary>
        /// Gets the list of current IInterpreters.
        /// </summary>
        IReadOnlyCollection<IInterpreter> CurrentKrlInterpreters { get; }

        /// <summary>
        /// Gets the VariableMonitoring.
        /// </summary>
        IVariableMonitoring VariableMonitoring { get; }

        /// <summary>
        /// Gets the robot debug data.
        /// </summary>
        IRobotDebugData RobotData { get; }

        /// <summary>
        /// Gets the IInterpreterDebugScope from type <see cref="InterpreterType"/>.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <returns>IInterpreterDebugScope with corresponding InterpreterType.</returns>
        IInterpreterDebugScope GetInterpreterDebugScope(InterpreterType interpreterType);

        /// <summary>
        /// Gets the interpreter type on the program.
        /// </summary>
        /// <param name="program">The program the interpreter type is defined for.</param>
        /// <returns>The related interpreter type.</returns>
        InterpreterType GetInterpreterType(IManagedProgram program);
    }

    /// <summary>
    /// Represents the debug scope of a particular interpreter.
    /// </summary>
    public interface IInterpreterDebugScope
    {
        /// <summary>
        /// Occurs when the value of the CurrentInterpreter property is changed.
        /// </summary>
        event EventHandler CurrentInterpreterChanged;

        /// <summary>
        /// Occurs when the value of the CallStack property is changed.
        /// </summary>
        event EventHandler CallStackChanged;

        /// <summary>
        /// Occurs when the value of the InterpreterState property is changed.
        /// </summary>
        event EventHandler InterpreterStateChanged;

        /// <summary>
        /// Gets the IRobotDebugScope.
        /// </summary>
        IRobotDebugScope Parent { get; }

        /// <summary>
        /// Gets the ISimComponent representing the robot.
        /// </summary>
        ISimComponent RobotComponent { get; }

        /// <summary>
        /// Gets the program type.
        /// </summary>
        InterpreterType InterpreterType { get; }

        /// <summary>
        /// Gets the interpreter bound to this IInterpreterDebugScope.
        /// </summary>
        IInterpreter CurrentInterpreter { get; }

        /// <summary>
        /// Gets the program manager bound to this IInterpreterDebugScope.
        /// </summary>
        IProgramManager CurrentProgramManager { get; }

        /// <summary>
        /// Gets the CallStack.
        /// </summary>
        ICallStack CallStack { get; }

        /// <summary>
        /// Gets a list of IProgramSteps where the current InterpreterProgram can
        /// be connected to.
        /// </summary>
        IProgramCallStack ProgramCallStack { get; }

        /// <summary>
        /// Gets the InterpreterState.
        /// </summary>
        InterpreterState? InterpreterState { get; }

        /// <summary>
        /// Gets the current ITraceData.
        /// </summary>
        ITraceData TraceData { get; }

        /// <summary>
        /// Gets the unique instance of ITraceDataCollector.
        /// </summary>
        /// <returns>An ITraceDataCollector.</returns>
        ITraceDataCollector GetTraceDataCollector();
    }

    /// <summary>
    /// Program level view of the interpreter call stack as an indexed list of steps.
    /// </summary>
    public interface IProgramCallStack : IReadOnlyList<IProgramStep>
    {
        /// <summary>
        /// Step the interpreter is currently executing.
        /// </summary>
        IProgramStep CurrentStep { get; }
        /// <summary>
        /// Step of the current motion, which can differ from CurrentStep.
        /// </summary>
        IProgramStep MotionStep { get;  }
    }

    /// <summary>
    /// Represents the basic entity of a program callstack.
    /// </summary>
    public interface IProgramStep
    {
        /// <summary>
        /// Gets the path of the program file.
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Gets the corresponding program.
        /// </summary>
        IManagedProgram Program { get; }

        /// <summary>
        /// Gets the line number of the program step.
        /// </summary>
        int Line { get; }

        /// <summary>
        /// Gets the statement the step points to.
        /// </summary>
        IStatement Statement { get; }

        /// <summary>
        /// Gets the routine the step points to.
        /// </summary>
        IRoutine Routine { get; }

        /// <summary>
        /// Gets a value indicating whether the current step corresponds to an interrupt routine.
        /// </summary>
        bool IsInterrupt { get; }

        /// <summary>
        /// Gets a value indication whether the current callstack step had been executed.
        /// </summary>
        bool IsExecuted { get; }
    }
}
