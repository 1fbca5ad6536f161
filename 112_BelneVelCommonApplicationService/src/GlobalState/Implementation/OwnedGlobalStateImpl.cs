/*
 * Wraps a state and gives its owner the write access that readers of IGlobalState lack; each
 * instance creates and keeps exactly one GlobalStateImpl.
 */
namespace BelneVel.Common.ApplicationServices.GlobalState.Implementation
{
    public class OwnedGlobalStateImpl : IOwnedGlobalState
    {

        private GlobalStateImpl state;


        internal OwnedGlobalStateImpl(GlobalStateProviderImpl provider, string name)
        {
            state = new GlobalStateImpl(provider, name);
        }


        public IGlobalState State
        {
            get { return state; }
        }


        public void SetValue(object? value)
        {
            state.SetValue(value);
        }
    }

}
