/*
 * Event arguments through which a subscriber claims ownership of a requested global state and sets
 * its first value. A state can be claimed only once: IsOwned starts false and SetOwned flips it.
 */
using System;

namespace BelneVel.Common.ApplicationServices.GlobalState
{
    public class RequestingStateOwnerEventArgs : EventArgs
    {

        private IOwnedGlobalState ownedState;
        private bool isOwned;


        public RequestingStateOwnerEventArgs(IOwnedGlobalState ownedState)
        {
            if (ownedState is null) {
                throw new ArgumentNullException(nameof(ownedState));
            }

            this.ownedState = ownedState;
        }


        public IOwnedGlobalState OwnedState
        {
            get { return ownedState; }
        }


        public string StateName
        {
            get { return ownedState.State.Name; }
        }


        public bool IsOwned
        {
            get { return isOwned; }
        }


        public void SetOwned(object? initialValue)
        {
            if (isOwned)
            {
                throw new InvalidOperationException(
                    $"Global state \"{ownedState.State.Name}\" is already owned!");
            }

            // The value is stored through the owned wrapper; a null initial value equals the unset
            // value and raises no change events.
            isOwned = true;

            ownedState.SetValue(initialValue);
        }
    }

}
