/*
 * An immutable position in a KRL program, made of a file path, a line and two flags. It has value
 * equality, so a call stack refresh can tell a real change from a rebuilt but identical step.
 */
using System;
using System.Diagnostics;
using BelneVel.KrlController.Core;

namespace LanviTix.Programming.Online.KrlController
{
    [DebuggerDisplay("{" + nameof(Path) + "}, Line {" + nameof(Line) + "}")]
    public class InterpreterStep : IInterpreterStep, IEquatable<InterpreterStep>
    {
        /// <summary>
        /// Placeholder with no path and line -1; its ToString gives ", L-1".
        /// </summary>
        public static InterpreterStep None { get; } = new InterpreterStep(null, -1, false, false);

        public InterpreterStep(string path, int line, bool isExecuted, bool isInterrupt)
        {
            Path = path;
            Line = line;
            IsExecuted = isExecuted;
            IsInterrupt = isInterrupt;
        }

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
            // Path is compared with string ==, which is ordinal and case-sensitive.
            return IsExecuted == other.IsExecuted && Path == other.Path && Line == other.Line && IsInterrupt == other.IsInterrupt;
        }

        public bool IsExecuted { get; }

        public string Path { get; }

        public string FunctionName => string.Empty;

        public int Line { get; }

        public bool IsInterrupt { get; }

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
            // The exact runtime type is required, so a derived instance never equals a base
            // InterpreterStep.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InterpreterStep)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsExecuted.GetHashCode();
                hashCode = (hashCode * 397) ^ (Path != null ? Path.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Line;
                hashCode = (hashCode * 397) ^ IsInterrupt.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            return $"{Path}, L{Line}";
        }
    }
}
