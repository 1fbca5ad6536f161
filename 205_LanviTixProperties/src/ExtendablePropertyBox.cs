/*
 * Wraps the caller's property list itself, not a copy, so descriptors an extender adds appear in
 * that list. Extenders register cleanup callbacks, and Dispose runs them once, in registration
 * order. It then clears them and all PropertyCollectionChanged subscribers, so later raises reach
 * nobody.
 */
namespace LanviTix.Properties
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The box an <see cref="IPropertyExtender"/> gets: the properties list of a selected object,
    /// to which the extender adds its own properties.
    /// </summary>
    public class ExtendablePropertyBox : IPropertyBox, IExtendablePropertyBox
    {
        private readonly List<Action> disposeCallbacks = new List<Action>();
        private bool isDisposed;

        public ExtendablePropertyBox(IList<IPropertyDescriptor> properties)
        {
            this.Properties = properties ?? throw new ArgumentNullException(nameof(properties));
        }

        public event EventHandler PropertyCollectionChanged;

        public IList<IPropertyDescriptor> Properties { get; }

        public IEnumerable<IPropertyDescriptor> GetProperties() => this.Properties;

        public void RaisePropertyCollectionChanged()
        {
            this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RegisterDisposeCallback(Action onDispose)
        {
            // Null callbacks are dropped here so that Dispose can call each one without a check.
            if (onDispose != null)
            {
                this.disposeCallbacks.Add(onDispose);
            }
        }

        public void Dispose()
        {
            // Second and later calls do nothing, so callbacks never run twice.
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
