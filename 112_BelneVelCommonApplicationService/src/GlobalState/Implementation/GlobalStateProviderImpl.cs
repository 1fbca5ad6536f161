/*
 * Registers global states by name and hands each one to whichever component claims ownership of
 * it. When GetState gets an unknown name, it creates a candidate state and raises
 * RequestingStateOwner. A subscriber claims the state by calling SetOwned on the event arguments,
 * and only claimed states are kept in the dictionary. Later value changes flow from the state back
 * through OnGlobalStateChanged into GlobalStateChanged.
 */
using System;
using System.Collections.Generic;

using Syritia.Components;
using Syritia.Components.Design;

namespace BelneVel.Common.ApplicationServices.GlobalState.Implementation
{
    [SyritiaComponentService(typeof(IGlobalStateProvider))]
    public class GlobalStateProviderImpl : SyritiaComponent, IGlobalStateProvider
    {

        private Dictionary<string, OwnedGlobalStateImpl> states =
            new Dictionary<string, OwnedGlobalStateImpl>();



        public GlobalStateProviderImpl()
        {
        }


        public IEnumerable<IGlobalState> KnownStates
        {
            get
            {
                foreach (OwnedGlobalStateImpl ownedState in states.Values) {
                    yield return ownedState.State;
                }
            }
        }


        public bool IsStateKnown(string name)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(nameof(name));
            }

            return states.ContainsKey(name);
        }


        public IGlobalState? GetState(string name, bool throwIfNotProvided)
        {
            if (string.IsNullOrEmpty(name)) {
                throw new ArgumentNullException(nameof(name));
            }

            // An unknown name starts a claim round; nothing is cached when no subscriber claims
            // it, so the next call asks again.
            if (!states.ContainsKey(name))
            {
                OwnedGlobalStateImpl ownedState = new OwnedGlobalStateImpl(
                    this, name);
                RequestingStateOwnerEventArgs args = new RequestingStateOwnerEventArgs(
                    ownedState);

                if (RequestingStateOwner is not null)
                {
                    // Each subscriber is called in turn. An exception from one is wrapped by
                    // DynamicInvoke in TargetInvocationException and stops the rest, including the
                    // InvalidOperationException that a second SetOwned raises.
                    Delegate[] subscribers =
                        RequestingStateOwner.GetInvocationList();
                    foreach (Delegate subscriber in subscribers) {
                        subscriber.DynamicInvoke(this, args);
                    }
                }

                if (!args.IsOwned)
                {
                    if (throwIfNotProvided) {
                        throw new KeyNotFoundException(
                            $"GlobalStateProvider: No owner could be found for"
                            + $" the requested state \"{name}\"!");

                    } else {
                        return null;
                    }
                }
                // The state is stored only after the claim; SetOwned with a non-null initial value
                // has already raised GlobalStateChanged before the state was added here.
                states[name] = ownedState;
            }

            return states[name].State;
        }


        public event EventHandler<RequestingStateOwnerEventArgs>? RequestingStateOwner;


        public event EventHandler<GlobalStateChangedEventArgs>? GlobalStateChanged;

        internal void OnGlobalStateChanged(GlobalStateImpl state)
        {
            if (GlobalStateChanged is not null) {
                GlobalStateChanged(this, new GlobalStateChangedEventArgs(state));
            }
        }

    }

}
