/*
 * Tracks the properties of one container by caching each property's last seen value in a
 * dictionary and subscribing to each property's change notifications. A value notification is
 * compared with the cached value, so PropertyChanged is raised only for a real change and carries
 * the old value, after which the cache is updated. Properties added to or removed from the
 * container are attached or detached and then reported, while renames are only reported. Disposal,
 * whether called directly or triggered by invalidation of a wrapper container, unsubscribes every
 * handler and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Monitors properties of an <see cref="T:TelveVo.Create3D.IPropertyContainer" /> and raises events on changes.
    /// </summary>
    public class PropertyMonitor : IDisposable
    {
        /// <summary>
        /// Maps each monitored property to the value it had when attached or last reported; the
        /// OldValue of the next ValueChanged event is taken from here.
        /// </summary>
        private readonly Dictionary<IProperty, object> attachedProperties;
        private bool disposed;

        /// <summary>
        /// Initializes a new property monitor instance.
        /// </summary>
        /// <param name="propertyContainer">The <see cref="T:TelveVo.Create3D.IPropertyContainer" /> to monitor.</param>
        public PropertyMonitor(IPropertyContainer propertyContainer)
        {
            if (propertyContainer == null)
                throw new ArgumentNullException(nameof(propertyContainer));

            PropertyContainer = propertyContainer;
            attachedProperties = new Dictionary<IProperty, object>();

            propertyContainer.PropertyContainerChanged += OnPropertyContainerChanged;

            // Seeds the cache with current values so that the first change can report the value it
            // replaced; Dictionary.Add throws if the same property appears twice.
            foreach (var property in propertyContainer.Properties)
            {
                attachedProperties.Add(property, property.Value);
                property.PropertyChanged += OnPropertyChanged;
            }

            if (propertyContainer is IWrapper wrapper)
                wrapper.ObjectInvalidated += OnContainerInvalidated;
        }

        /// <summary>
        /// Indicates that a monitored property value changed or a property was added or removed.
        /// </summary>
        public event EventHandler<PropertyEventArgs> PropertyChanged;

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the monitored <see cref="T:TelveVo.Create3D.IPropertyContainer" />.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
        public IPropertyContainer PropertyContainer { get; }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup runs at most once; disposed is set first, so a property notification
            // arriving during unsubscription returns early.
            if (!disposed && disposing)
            {
                disposed = true;

                if (PropertyContainer is IWrapper wrapper)
                    wrapper.ObjectInvalidated -= OnContainerInvalidated;

                foreach (var attachedProperty in attachedProperties)
                    attachedProperty.Key.PropertyChanged -= OnPropertyChanged;

                attachedProperties.Clear();

                PropertyContainer.PropertyContainerChanged -= OnPropertyContainerChanged;
            }

            // Also set when disposing is false, which marks the monitor dead without touching any
            // subscription.
            disposed = true;
        }

        private void OnContainerInvalidated(object sender, EventArgs e)
        {
            // Invalidation of a wrapper container disposes the monitor; the check skips a second
            // disposal if the container was already released.
            if (!disposed)
                Dispose();
        }

        private void OnPropertyContainerChanged(object sender, PropertyContainerChangedEventArgs e)
        {
            switch (e.ChangeType)
            {
                case PropertyContainerChangeType.Added:

                    // The added property's current value becomes its baseline, so the event
                    // reports no old value.
                    attachedProperties.Add(e.Property, e.Property.Value);
                    e.Property.PropertyChanged += OnPropertyChanged;
                    PropertyChanged?.Invoke(this, new PropertyEventArgs(PropertyContainer, e.Property, PropertyChangeType.Added, null));
                    break;

                case PropertyContainerChangeType.Removed:

                    attachedProperties.Remove(e.Property);
                    e.Property.PropertyChanged -= OnPropertyChanged;
                    PropertyChanged?.Invoke(this, new PropertyEventArgs(PropertyContainer, e.Property, PropertyChangeType.Removed, null));
                    break;

                // A rename keeps the same property object as the key, so the cache and the
                // subscription are left unchanged.
                case PropertyContainerChangeType.Renamed:

                    PropertyChanged?.Invoke(this, new PropertyEventArgs(PropertyContainer, e.Property, PropertyChangeType.Renamed, null));
                    break;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (disposed)
                return;

            // Notifications about other members of a property, such as its name, are ignored here.
            if (e.PropertyName == nameof(IProperty.Value))
            {
                var property = (IProperty)sender;

                // A sender that is not in the cache, for example one that was already removed,
                // raises nothing.
                if (attachedProperties.TryGetValue(property, out var oldValue))
                {
                    var newValue = property.Value;

                    // Example: with 5 cached, a notification whose value is still 5 raises
                    // nothing; a value of 7 raises ValueChanged with OldValue 5, then 7 is cached.
                    if (!Equals(oldValue, newValue))
                    {
                        PropertyChanged?.Invoke(this, new PropertyEventArgs(PropertyContainer, property, PropertyChangeType.ValueChanged, oldValue));
                        attachedProperties[property] = newValue;
                    }
                }
            }
        }
    }
}
