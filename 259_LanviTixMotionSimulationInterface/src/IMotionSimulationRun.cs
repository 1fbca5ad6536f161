using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface
{
    /// <summary>
    /// One motion simulation run of a program on the robot's virtual controller: the interpreter
    /// that executes the program, the motion execution that sends its targets to the RRS motion
    /// controller, and the debugger that maps the interpreter steps to program statements.
    /// </summary>
    public interface IMotionSimulationRun
    {
        /// <summary>The KRL interpreter executing the program.</summary>
        IUninitializedKrlInterpreter Interpreter { get; }

        /// <summary>The messages the interpreter raised during the run.</summary>
        IMessages InterpreterMessages { get; }

        /// <summary>The motion execution that turns the interpreter's motions into controller targets.</summary>
        ILanviTixMotionExecution Motion { get; }

        /// <summary>Maps the interpreter's current and motion steps to program statements.</summary>
        IProgramDebugger ProgramDebugger { get; }

        /// <summary>The RRS motion controller of the robot the run drives.</summary>
        IRrsMotionController RrsMotionController { get; }

        /// <summary>Stops the run.</summary>
        void Stop();
    }
}
