/*
 * Holds a named callback that runs at most once, tagged with the point in motion execution where
 * it belongs; without an explicit point that is BeforeRcsSelectMotionType. Name and callback must
 * not be null.
 */
using System;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    public class AdditionalMotionAction
    {
        public AdditionalMotionAction(string name, Action action) :
            this(name, action, MotionActionExecutionTime.BeforeRcsSelectMotionType)
        {
        }

        public AdditionalMotionAction(string name, Action action, MotionActionExecutionTime executionTime)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Action = action ?? throw new ArgumentNullException(nameof(action));
            ExecutionTime = executionTime;
            Executed = false;
        }

        public string Name { get; }

        public Action Action { get; }

        public bool Executed { get; private set; }

        public MotionActionExecutionTime ExecutionTime { get; }

        public void Execute()
        {
            if (Executed) return;

            // Marked before the callback runs, so a callback that throws or calls Execute again is
            // not run a second time.
            Executed = true;
            Action();
        }

        public override string ToString()
        {
            return $"Name: {Name}, Action: {Action}, Executed: {Executed}, ExecutionTime: {ExecutionTime}";
        }
    }
}
