/*
 * Adapts one property descriptor of one selected object to the IPropertyItemObject shape that
 * PropertyItem merges. Reads of read-only state, visibility, value and metadata go to the
 * descriptor, while Description is kept as a stored copy. When the descriptor raises
 * PropertyChanged, the handler republishes it under the matching IPropertyItemObject name, and
 * PropertyItem relies on those names. Dispose drops the weak subscription and the descriptor
 * reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LanviTix.Properties.Grid
{
    internal class PropertyItemObject: IPropertyItemObject
    {
        private bool disposed;
        /// <summary>
        /// Kept separately so Dispose can remove the same handler even though only descriptors that
        /// raise notifications were subscribed.
        /// </summary>
        private INotifyPropertyChanged propertyChangeableDescriptor;
        private IPropertyDescriptor propertyDescriptor;
        /// <summary>
        /// The description is taken from the caller, not the descriptor, and only follows the
        /// descriptor after it reports a Description change.
        /// </summary>
        public PropertyItemObject(IPropertyItem item, object selectedObject, IPropertyDescriptor propertyDescriptor, string description)
        {
            Item = item;
            SelectedObject = selectedObject;
            Description = description;
            this.propertyDescriptor = propertyDescriptor;
            propertyChangeableDescriptor = propertyDescriptor as INotifyPropertyChanged;
            if (propertyChangeableDescriptor != null)
            {
                // Weak subscription to all property names of the descriptor, so the descriptor
                // does not keep this object alive.
                PropertyChangedEventManager.AddHandler(propertyChangeableDescriptor, OnPropertyDescriptorPropertyChanged, string.Empty);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IPropertyItem Item { get; }

        public object SelectedObject { get; }

        /// <summary>
        /// After Dispose the descriptor is null, so these report false and Value reads as null.
        /// </summary>
        public bool IsReadOnly => propertyDescriptor?.IsReadOnly ?? false;

        public bool IsVisible => propertyDescriptor?.IsVisible ?? false;

        public object Value
        {
            get => propertyDescriptor?.Value;
            // Unlike the getter, the setter, like DisplayName, needs a descriptor and so needs the
            // object not to be disposed.
            set => propertyDescriptor.Value = value;
        }

        public string Description { get; private set; }

        public IDictionary<string, object> Metadata => propertyDescriptor?.Metadata;

        public string DisplayName => propertyDescriptor.DisplayName;


        public override string ToString()
        {
            return $"Value: {Value}, IsReadOnly: {IsReadOnly}, IsVisible: {IsVisible}";
        }

        /// <summary>
        /// Only a managed dispose unsubscribes and releases the descriptor; the object is marked
        /// disposed in every case, making repeat calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                if (propertyChangeableDescriptor != null)
                {
                    PropertyChangedEventManager.RemoveHandler(propertyChangeableDescriptor, OnPropertyDescriptorPropertyChanged, string.Empty);
                }
                propertyChangeableDescriptor = null;
                propertyDescriptor = null;
            }
            disposed = true;
        }

        /// <summary>
        /// Translates descriptor property names into this object's names; unlisted names are not
        /// forwarded.
        /// </summary>
        private void OnPropertyDescriptorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IPropertyDescriptor.IsReadOnly):
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IPropertyItemObject.IsReadOnly)));
                    break;
                case nameof(IPropertyDescriptor.IsVisible):
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IPropertyItemObject.IsVisible)));
                    break;
                case nameof(IPropertyDescriptor.Value):
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IPropertyItemObject.Value)));
                    break;
                // Description is a stored copy, so it must be refreshed from the descriptor before
                // listeners such as PropertyItem read it.
                case nameof(IPropertyDescriptor.Description):
                    // update description and notify
                    Description = propertyDescriptor.Description;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IPropertyItemObject.Description)));
                    break;
                case nameof(IPropertyDescriptor.DisplayName):
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IPropertyItemObject.DisplayName)));
                    break;
            }
        }
    }
}
