/*
 * Helpers that relate interpreter steps and call stacks to a managed program by matching step
 * paths against the program's KRL source file name.
 */
using System.Collections.Generic;
using System.Linq;

using BelneVel.Krl2.Io;
using BelneVel.KrlController.Core;

using LanviTix.ProgrammingCore.Programs;

using BelneVel.KrlInterpreter;

using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
    public static class DebuggingExtensions
    {
        public static bool IsInProgram(this IInterpreterStep step, IManagedProgram program)
        {
            var sourceFile = program.KrlSourceFile;
            // Matches on the file-name suffix and ignores case, so a step path ending in
            // "Main.SRC" matches a source file named "main.src". A program with no source file
            // never matches.
            return sourceFile != null && step.Path.EndsWith(sourceFile.Name, System.StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool ContainsProgram(this ICallStack callStack, IManagedProgram program)
        {
            return callStack.GetAllSteps().Any(s => s.IsInProgram(program));
        }

        public static IEnumerable<IInterpreterStep> GetAllSteps(this ICallStack callStack)
        {
            foreach (var item in callStack)
            {
                yield return item;
            }

            // The motion step is appended only when it differs from the current step, so a stack
            // whose motion step equals its current step yields no extra entry.
            if (callStack.MotionStep != null && !callStack.MotionStep.Equals(callStack.CurrentStep))
            {
                yield return callStack.MotionStep;
            }
        }
    }
}
