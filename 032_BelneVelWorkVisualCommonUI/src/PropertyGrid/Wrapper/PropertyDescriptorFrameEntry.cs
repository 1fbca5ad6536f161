/*
 * Exposes one numeric member of a Frame-valued property on a domain object as a grid row, found by
 * reflection from the property name and the member name. Reads return fixed-point text. Writes
 * copy the frame, change the member and store the frame back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    [SuppressMessage("Microsoft.Naming", "CA1711")]
    [SuppressMessage("Microsoft.Naming", "CA1707")]
    internal class PropertyDescriptorFrameEntry : PropertyDescriptor
    {
        readonly string category;
        readonly object domainObject;
        readonly string propertyId;
        readonly string subPropertyId;

        public PropertyDescriptorFrameEntry(
            object domainObject,
            string propertyId,
            string subPropertyId,
            string category)
            : base(propertyId, null)
        {
            this.domainObject = domainObject;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            this.category = category;
        }

        public override string Category
        {
            get { return category; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return domainObject.GetType(); }
        }

        public override object GetValue(object component)
        {
            // The property is looked up by name on each read, and the result is formatted with
            // "{0:f}"; 1.5 becomes "1.50" under a culture with two default decimals.
            var frame = (Frame) domainObject.GetType().GetProperty(propertyId).GetValue(domainObject, null);
            var subProperty = typeof (Frame).GetProperty(subPropertyId);
            return string.Format("{0:f}", subProperty.GetValue(frame, null));
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return typeof (double); }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            var propertyDescriptor = domainObject.GetType().GetProperty(propertyId);

            // Frame is a value type, so it is held in a ValueType variable to box it only once.
            // Reflection then changes that boxed copy, and the same box is written back. With a
            // plain Frame local, each reflective call would box a new copy and the change would be
            // lost.
            ValueType frame = (Frame) propertyDescriptor.GetValue(domainObject, null);
            typeof (Frame).GetProperty(subPropertyId).SetValue(frame, value, null);
            propertyDescriptor.SetValue(domainObject, frame, null);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
