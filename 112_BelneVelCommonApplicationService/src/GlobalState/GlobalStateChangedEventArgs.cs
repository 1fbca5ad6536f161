/*
 * Carries the global state whose value has just changed to GlobalStateChanged subscribers; the
 * constructor rejects null, so State is never null.
 */
using System;

namespace BelneVel.Common.ApplicationServices.GlobalState
{
    public class GlobalStateChangedEventArgs : EventArgs
    {

        private IGlobalState state;


        public GlobalStateChangedEventArgs(IGlobalState state)
        {
            if (state is null) {
                throw new ArgumentNullException(nameof(state));
            }

            this.state = state;
        }


        public IGlobalState State
        {
            get { return state; }
        }
    }

}
