/*
 * Edits one numeric component of a Frame-valued property on a domain object through reflection.
 * propertyId names the property on the object, and subPropertyId names the member of Frame, which
 * is also the row's display name. Category and description come from resources, and the
 * description is formatted with the member name. Reads and writes always go to the domainObject
 * given at construction, not the grid's component argument.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.WorkVisualCommonUI.Properties;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper 
{
    internal class PropertyDescriptorModelFrameEntry : PropertyDescriptor
    {
        private readonly string category;
        private readonly string description;
        private readonly IDomainObject domainObject;
        private readonly string propertyId;
        private readonly string subPropertyId;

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

        public override bool CanResetValue(object component) { return false; }

        public override object GetValue(object component)
        {
            // The member is returned as a fixed-point string in the current culture, e.g. 0.25
            // shows as "0.25".
            var frame = (Frame)domainObject.GetType().GetProperty(propertyId).GetValue(domainObject, null);
            var pi = typeof(Frame).GetProperty(subPropertyId);
            // Formats the actual frame-value into a string representation.
            // See http://msdn.microsoft.com/en-us/library/vstudio/dwhawy9k%28v=vs.110%29.aspx
            return string.Format ("{0:f}",pi.GetValue (frame, null));
        }

        public override void ResetValue(object component) { }

        public override void SetValue(object component, object value)
        {
            var pi = domainObject.GetType().GetProperty(propertyId);
            // The frame is boxed once, so the reflected set below changes this box. Writing the
            // box back through pi is what reaches the object, since the property getter returned a
            // copy.
            var frame = (ValueType) (Frame)pi.GetValue(domainObject, null);
            var fi = typeof(Frame).GetProperty(subPropertyId);

            // No conversion is done; value must already match the member's type.
            fi.SetValue (frame, value, null);

            pi.SetValue(domainObject, frame, null);
        }

        public override bool ShouldSerializeValue(object component) { return false; }
    }
}
