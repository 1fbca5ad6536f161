/*
 * Holds the named value of one global state and reports each change, first to its own ValueChanged
 * subscribers and then to the owning provider. Only internal code can set the value, so readers
 * through IGlobalState see it read-only.
 */
using System;

using Syritia.Components;

namespace BelneVel.Common.ApplicationServices.GlobalState.Implementation
{
    public class GlobalStateImpl : IGlobalState
    {

        private GlobalStateProviderImpl provider;
        private string name;
        private object? value;


        internal GlobalStateImpl(GlobalStateProviderImpl provider, string name)
        {
            this.provider = provider;
            this.name = name;
        }


        public string Name
        {
            get { return name; }
        }


        public object? Value
        {
            get { return value; }
        }


        public event EventHandler? ValueChanged;


        internal void SetValue(object? value)
        {
            // This is a reference comparison: a freshly boxed but equal value type still counts as
            // a change.
            if (value != this.value)
            {
                this.value = value;

                if (ValueChanged is not null) {
                    ValueChanged(this, EventArgs.Empty);
                }

                provider.OnGlobalStateChanged(this);
            }
        }
    }

}
