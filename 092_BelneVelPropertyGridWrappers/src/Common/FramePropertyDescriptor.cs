/*
 * Presents one named component of a Frame-valued property on a domain object as its own row in a
 * property grid. Every accessor ignores its component argument and works on the domain object
 * captured at construction. It finds the outer property by reflection from propertyId and the
 * Frame member from subPropertyId. A write reads the whole frame, changes one component and
 * assigns the frame back to the owning property.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.PropertyGridWrappers.Common
{
    internal class FramePropertyDescriptor : PropertyDescriptor
    {
        private readonly string category;
        private readonly IDomainObject domainObject;
        private readonly string description;
        private readonly string propertyId;
        private readonly string subPropertyId;

        /// <summary>
        /// The descriptor's name is the sub-property id, and the category falls back to the outer
        /// property id: with propertyId "Position" and subPropertyId "X", the row is "X" under
        /// "Position", described as "X value of the position."
        /// </summary>
        public FramePropertyDescriptor(
            IDomainObject domainObject, string propertyId, string subPropertyId, string category = null)
            : base(subPropertyId, null)
        {
            this.domainObject = domainObject;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            this.category = category ?? propertyId;
            description = $"{subPropertyId} value of the position.";
        }

        public override string Category
        {
            get
            {
                return category;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return domainObject.GetType();
            }
        }

        public override string Description
        {
            get
            {
                return description;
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
            // Returns fixed-point text rather than a double, using the culture's default decimal
            // digits, so 2.5 shows as "2.50" where that default is two.
            var position = (Frame)GetPositionProperty().GetValue(domainObject, null);
            var propertyInfo = typeof(Frame).GetProperty(subPropertyId);
            return $"{propertyInfo.GetValue(position, null):f}";
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            var positionProperty = GetPositionProperty();
            // Held as object so the reflective SetValue below changes the same instance that is
            // then assigned back; for a value type, this boxed copy is what carries the change.
            object position = (Frame)positionProperty.GetValue(domainObject, null);
            typeof(Frame).GetProperty(subPropertyId).SetValue(position, value, null);
            positionProperty.SetValue(domainObject, position, null);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        private PropertyInfo GetPositionProperty()
        {
            // Throws when the domain object's type has no public property with that name.
            var positionProperty = domainObject.GetType().GetProperty(propertyId);
            if (positionProperty == null)
            {
                throw new PropertyNotFoundException("propertyId");
            }

            return positionProperty;
        }
    }
}
