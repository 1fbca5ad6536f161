/*
 * Immutable pair of ProStates describing an interpreter transition, previous and current; unlike
 * the other event args here, it does not derive from EventArgs.
 */
using BelneVel.Contracts.RuntimeManager;

namespace BelneVel.OnlineServicesFacade
{
    public class RuntimeInterpreterStateChangedEventArgs
    {
        public RuntimeInterpreterStateChangedEventArgs(ProStates previousState, ProStates currentState)
        {
            this.PreviousState = previousState;
            this.CurrentState = currentState;
        }

        public ProStates CurrentState { get; }

        public ProStates PreviousState { get; }
    }
}
