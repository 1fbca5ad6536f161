/*
 * Makes one numeric component of a Frame-valued property editable as its own property grid row.
 * Both the Frame property and the component are found by reflection, by name, on the wrapped
 * domain object.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.WorkVisualCommonUI.Properties;
using System;
using System.ComponentModel;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    /// <summary>
    /// A wrapper for one entry in a Property Grid (i.e. a subtype).
    /// </summary>
    class PropertyDescriptorModelFrameEntry : PropertyDescriptor
    {
        private readonly string category;
        private readonly string description;
        private readonly IDomainObject domainObject;
        private readonly string propertyId;
        private readonly string subPropertyId;

        /// <summary>
        /// The descriptor's name is the component name, and no attributes are passed. Category and
        /// description come from resources, with the component name put into the description text.
        /// </summary>
        public PropertyDescriptorModelFrameEntry(IDomainObject domainObject, string propertyId, string subPropertyId) : base(subPropertyId, null)
        {
            this.domainObject = domainObject;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            category = Resources.FrameData;
            description = string.Format(Resources.FrameDataDescription, subPropertyId);
        }

        public override string Category => category;

        public override Type ComponentType => domainObject.GetType();

        public override string Description => description;

        public override bool IsReadOnly => false;

        public override Type PropertyType => typeof(double);

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            // The component argument is ignored. The value is always read from the domain object
            // given to the constructor, and a property name that is not found causes a
            // NullReferenceException.
            var propertyFrame = (Frame) domainObject.GetType().GetProperty(propertyId).GetValue(domainObject, null);
            var propertyPropertyFrame = typeof(Frame).GetProperty(subPropertyId);
            //Display all properties with 2 fractional digits
            return $"{propertyPropertyFrame.GetValue(propertyFrame, null):f}";
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            // The whole frame is read, one component is changed by reflection, and the frame is
            // written back through the parent setter. Writing it back is what makes the change
            // reach the domain object when the getter returns a copy.
            var domainObjectType = domainObject.GetType();
            var parentProperty = domainObjectType.GetProperty(propertyId);
            // The frame is held as object so that the reflective setter acts on this one instance,
            // which is then the instance written back. The new value must match the component's
            // type, or PropertyInfo.SetValue throws.
            object parentPropertyFrame = (Frame) parentProperty.GetValue(domainObject, null);

            var propertyPropertyFrame = typeof(Frame).GetProperty(subPropertyId);
            propertyPropertyFrame.SetValue(parentPropertyFrame, value, null);

            parentProperty.SetValue(domainObject, parentPropertyFrame, null);
        }

        /// <summary>
        /// Values are never reset or serialized from here. Editing only happens through SetValue.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
