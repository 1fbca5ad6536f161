/*
 * Read-only property-grid row whose value comes from a callback given the owner and tag captured
 * at construction, so the component argument passed by the grid is ignored. The row is marked
 * read-only both by a ReadOnlyAttribute and by IsReadOnly, and SetValue and ResetValue do nothing.
 */
using System;
using System.ComponentModel;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class PropertyDescriptorReadOnlyTyped<T> : PropertyDescriptor
    {
        private readonly string category;
        private readonly string description;
        private readonly Func<object, object, T> getter;
        private readonly object owner;
        private readonly object tag;

        public PropertyDescriptorReadOnlyTyped(object owner
                                             , object tag
                                             , Func<object, object, T> getter
                                             , string displayName
                                             , string category
                                             , string description = null)
            : base(displayName, new Attribute[] { new ReadOnlyAttribute(true) })
        {
            this.owner = owner;
            this.tag = tag;
            this.getter = getter;
            this.category = category;
            this.description = description;
        }

        public override Type ComponentType
        {
            get
            {
                // Without an owner the component type falls back to T itself.
                if (owner != null)
                {
                    return owner.GetType();
                }

                return typeof(T);
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(T);
            }
        }

        public override string Category
        {
            get
            {
                return category;
            }
        }

        public override string Description
        {
            get
            {
                return description;
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The callback runs on every read, so the row shows the current value rather than one
            // cached at construction.
            return getter(owner, tag);
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
        }

        /// <summary>
        /// Returning false means the value is never treated as changed from its default, so it is
        /// not serialized or shown as modified.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
