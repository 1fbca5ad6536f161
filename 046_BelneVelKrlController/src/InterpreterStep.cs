/*
 * Wraps a debug step with a model-relative path and a display line, both computed once at
 * construction; IsExecuted and FunctionName are read live from the debug step. Equality and
 * hashing depend only on the wrapped debug step, so wrappers built by separate call stack
 * refreshes for the same debug step compare equal.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlController
{
    internal class InterpreterStep : BelneVel.KrlController.Core.IInterpreterStep, IEquatable<InterpreterStep>
    {
        public InterpreterStep(IDebugStep debugStep, IKrlModel krlModel, LineNumberBehavior lineNumberBehavior)
        {
            DebugStep = debugStep;
            Path = PathResolver.GetRelativePath(krlModel, debugStep.Statement.GetPath());
            Line = GetLine(debugStep.Statement, lineNumberBehavior);
            // Both interrupt and trap handlers count as interrupts.
            IsInterrupt = debugStep.FunctionType == FunctionType.Interrupt ||
                          debugStep.FunctionType == FunctionType.Trap;
        }

        /// <inheritdoc />
        public bool Equals(InterpreterStep other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Defers to the debug step's own equality and is null-safe.
            return object.Equals(DebugStep, other.DebugStep);
        }

        public bool IsExecuted => DebugStep.IsExecuted;

        public string Path { get; }

        public string FunctionName => DebugStep.Function.Name;

        public int Line { get; }

        public bool IsInterrupt { get; }

        public IDebugStep DebugStep { get; }

        public static bool operator ==(InterpreterStep left, InterpreterStep right)
        {
            // Resolves to the static object.Equals, which handles nulls on either side before
            // calling the instance override.
            return Equals(left, right);
        }

        public static bool operator !=(InterpreterStep left, InterpreterStep right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InterpreterStep) obj);
        }

        public override int GetHashCode()
        {
            return DebugStep == null ? 0 : DebugStep.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} Line {1} (IsExecuted={2})", Path, Line, IsExecuted);
        }

        private static int GetLine(IKrlNode statement, LineNumberBehavior lineNumberBehavior)
        {
            // OverAll keeps the line number within the whole file.
            if (lineNumberBehavior == LineNumberBehavior.OverAll)
            {
                return statement.Line;
            }

            var function = statement.Module?.SourceFile?.MainFunction;
            if (function == null)
            {
                return statement.Line;
            }

            // If a function is selected, ignore the line number of the file and return the statement line number within the function
            return statement.Line - (function.Line - 1);
        }
    }
}
