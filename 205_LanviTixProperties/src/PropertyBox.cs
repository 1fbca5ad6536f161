namespace LanviTix.Properties
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A property box whose properties are created by a factory each time they are asked for.
    /// </summary>
    public class PropertyBox : IPropertyBox
    {
        private readonly Func<IEnumerable<IPropertyDescriptor>> createProperties;
        private readonly List<Action> disposeCallbacks = new List<Action>();
        private bool isDisposed;

        public PropertyBox(Func<IEnumerable<IPropertyDescriptor>> createProperties)
        {
            this.createProperties = createProperties ?? throw new ArgumentNullException(nameof(createProperties));
        }

        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            return this.createProperties()?.ToList();
        }

        /// <summary>Asks the property box to fetch the properties again.</summary>
        public void RaisePropertyCollectionChanged()
        {
            this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Calls <paramref name="onDispose"/> when the box is disposed.</summary>
        public void RegisterDisposeCallback(Action onDispose)
        {
            if (onDispose != null)
            {
                this.disposeCallbacks.Add(onDispose);
            }
        }

        public void Dispose()
        {
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;
            foreach (Action callback in this.disposeCallbacks)
            {
                callback();
            }

            this.disposeCallbacks.Clear();
            this.PropertyCollectionChanged = null;
        }
    }
}
