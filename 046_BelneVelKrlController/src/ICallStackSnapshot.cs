/*
 * Declares a view of interpreter steps: a list of steps, plus a current step and a motion step
 * exposed separately.
 */
using BelneVel.KrlController.Core;
using System.Collections.Generic;

namespace BelneVel.KrlController
{
    internal interface ICallStackSnapshot
    {
        IInterpreterStep CurrentStep { get; }

        IInterpreterStep MotionStep { get; }

        IList<IInterpreterStep> Steps { get; }
    }
}
