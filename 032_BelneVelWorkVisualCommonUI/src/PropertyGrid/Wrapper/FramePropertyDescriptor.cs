/*
 * Describes one numeric component of a Frame-typed property on a domain object as its own
 * property-grid row. On each read or write it finds the Frame property by name through reflection,
 * then finds the component by name on Frame. Frame is a value type, so a write copies the frame
 * out, changes the component on a boxed copy, and assigns the whole frame back. The component
 * argument of GetValue and SetValue is ignored, and the object given at construction is used
 * instead.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms.Kinematic;

    internal class FramePropertyDescriptor : PropertyDescriptor
    {
        private readonly string category;
        private readonly string description;
        private readonly IDomainObject domainObject;
        private readonly string propertyId;
        private readonly string subPropertyId;

        /// <summary>
        /// The descriptor is named after the sub-property, and the category defaults to the outer
        /// property name. For example, propertyId "Offset" with subPropertyId "X" gives a row X
        /// under Offset, described as "X value of the position."
        /// </summary>
        public FramePropertyDescriptor(IDomainObject domainObject, string propertyId, string subPropertyId, string category = null) : base(subPropertyId, null)
        {
            this.domainObject = domainObject;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            this.category = category ?? propertyId;
            this.description = string.Format("{0} value of the position.", subPropertyId);
        }

        public override string Category
        {
            get
            {
                return this.category;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return this.domainObject.GetType();
            }
        }

        public override string Description
        {
            get
            {
                return this.description;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return typeof(double);
            }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The value is returned as text formatted with "{0:f}", which uses the current
            // culture's default decimal digits; for example, 12.5 shows as 12.50 in a culture
            // using two digits.
            var offsetValue = (Frame)this.GetPositionProperty().GetValue(this.domainObject, null);
            var info = typeof(Frame).GetProperty(this.subPropertyId);
            return string.Format("{0:f}", info.GetValue(offsetValue, null));
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            var info = this.GetPositionProperty();
            // The frame is held in a ValueType variable so that there is one box for the
            // reflection setter to modify. Passing an unboxed local would box a new copy, and the
            // change would be lost before the write-back.
            ValueType offsetValue = (Frame)info.GetValue(this.domainObject, null);
            typeof(Frame).GetProperty(this.subPropertyId).SetValue(offsetValue, value, null);
            // Writes the modified copy back to the object; without this step the domain object
            // stays unchanged.
            info.SetValue(this.domainObject, offsetValue, null);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        private PropertyInfo GetPositionProperty()
        {
            var info = this.domainObject.GetType().GetProperty(this.propertyId);
            if (info == null)
            {
                // Thrown when the domain object's runtime type has no public property with the
                // given name.
                throw new PropertyNotFoundException("propertyId");
            }

            return info;
        }
    }
}
