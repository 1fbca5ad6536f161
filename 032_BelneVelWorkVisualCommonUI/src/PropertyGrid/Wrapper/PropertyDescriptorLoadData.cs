/*
 * Edits one numeric component of a frame stored in a physical object's default load data, finding
 * both levels by name through reflection. propertyId names the Frame property on the LoadData
 * value, and subPropertyId names the member of Frame. The component argument passed by the grid is
 * ignored; every read and write goes to the physicalObject given at construction.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    internal class PropertyDescriptorLoadData : PropertyDescriptor
    {
        private readonly string propertyId;
        private readonly string subPropertyId;
        private readonly string category;
        private readonly string description;
        private readonly IPhysicalObject physicalObject;

        public PropertyDescriptorLoadData (IPhysicalObject physicalObject, string name, string propertyId, string subPropertyId) : base(name, null)
        {
            this.physicalObject=physicalObject;
            this.propertyId = propertyId;
            this.subPropertyId = subPropertyId;
            category = "LoadData";
            // E.g. subPropertyId X and propertyId P give "X value of the P."
            description = string.Format("{0} value of the {1}.", subPropertyId, propertyId);
        }

        public override string Description => description;
        public override string Category => category;
        public override bool CanResetValue(object component) { return false; }
        public override Type ComponentType => physicalObject.DefaultLoadData.GetType(); 

        public override object GetValue(object component)
        {
            var loadData = (ValueType)physicalObject.DefaultLoadData.GetType().GetProperty(propertyId).GetValue(physicalObject.DefaultLoadData, null);
            // The member is returned as a fixed-point string using the current culture's default
            // decimals, e.g. 1.5 as "1.50" in en-US.
            var pi = typeof(Frame).GetProperty(subPropertyId);
            // Formats the actual frame-value into a string representation.
            // See http://msdn.microsoft.com/en-us/library/vstudio/dwhawy9k%28v=vs.110%29.aspx
            return string.Format ("{0:f}",pi.GetValue (loadData, null));
        }

        public override bool IsReadOnly => false;
        public override Type PropertyType => typeof(double);
        public override void ResetValue(object component) { }

        public override void SetValue(object component, object value)
        {
            // LoadData and the frame are value types, so each is boxed. The frame member is set on
            // its box, that box is written into the LoadData box, and the unboxed result is
            // assigned back to DefaultLoadData; skipping any write-back would change only a copy.
            var data = (ValueType)physicalObject.DefaultLoadData;

            var typeInfoLoadData = data.GetType().GetProperty(propertyId);
            var loadData = (ValueType)typeInfoLoadData.GetValue (data, null);

            var typeInfoFrame = typeof(Frame).GetProperty(subPropertyId);
            // No conversion is done here; value must already be of the Frame member's type.
            typeInfoFrame.SetValue (loadData, value, null);

            typeInfoLoadData.SetValue(data, loadData, null);

            physicalObject.DefaultLoadData = (LoadData)data;

        }

        public override bool ShouldSerializeValue(object component) { return false; }

    }
}
