/*
 * A read-only list of interpreter steps for one interpreter, which raises Changed when it changes.
 * Besides the indexed list, CurrentStep and MotionStep expose two steps of interest.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlController.Core
{
    public interface ICallStack : IReadOnlyList<IInterpreterStep>
    {
        event EventHandler Changed;

        IInterpreter Interpreter { get; }

        IInterpreterStep CurrentStep { get; }

        IInterpreterStep MotionStep { get; }
    }
}
