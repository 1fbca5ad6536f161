/*
 * Extension helpers that pick interpreters off a controller: the robot interpreter by its type,
 * and the submit interpreters, which are all interpreters whose type is not Robot, optionally
 * narrowed to one state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlController.Core;

namespace LanviTix.ProgrammingCore
{
    public static class KrlControllerExtensions
    {

        public static IInterpreter GetRobotInterpreter(this IKrlController krlController)
        {
            if (krlController == null) throw new ArgumentNullException(nameof(krlController));

            return krlController.GetInterpreter(InterpreterType.Robot);
        }

        public static IEnumerable<IInterpreter> GetSubmitInterpreters(this IKrlController krlController)
        {
            if (krlController == null) throw new ArgumentNullException(nameof(krlController));

            // The filter is deferred, so the Interpreters collection is read when the result is
            // enumerated, not when this method is called.
            return krlController.Interpreters.Where(interpreter => interpreter.InterpreterType != InterpreterType.Robot);
        }

        public static IEnumerable<IInterpreter> GetSubmitInterpreters(this IKrlController krlController, InterpreterState state)
        {
            if (krlController == null) throw new ArgumentNullException(nameof(krlController));

            // The state filter is applied on top of the non-robot filter, so robot interpreters
            // are excluded whatever their state.
            return GetSubmitInterpreters(krlController).Where(interpreter => interpreter.State == state);
        }

    }
}
