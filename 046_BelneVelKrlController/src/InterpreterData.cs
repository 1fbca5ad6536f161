/*
 * Holds a fixed copy of an interpreter's type, path, state and step mode. FromInterpreter reads
 * the four properties once, so later changes to that interpreter do not show in the copy. The
 * properties are read-only after construction.
 */
using BelneVel.KrlController.Core;

namespace BelneVel.KrlController
{
    internal class InterpreterData
    {
        public InterpreterData(InterpreterType interpreterType, string path, InterpreterState state, StepMode stepMode)
        {
            InterpreterType = interpreterType;
            Path = path;
            State = state;
            StepMode = stepMode;
        }

        public InterpreterType InterpreterType { get; }

        public string Path { get; }

        public InterpreterState State { get; }

        public StepMode StepMode { get; }

        public static InterpreterData FromInterpreter(IInterpreter interpreter)
        {
            return new InterpreterData(interpreter.InterpreterType, interpreter.Path, interpreter.State,
                interpreter.StepMode);
        }
    }
}
