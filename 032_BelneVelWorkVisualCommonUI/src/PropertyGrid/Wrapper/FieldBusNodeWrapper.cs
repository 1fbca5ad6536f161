/*
 * Shows a field bus node in a property grid. General identity data goes under Details, while
 * values from the node's field bus description and its system tag go under a separate Dtm specific
 * category. DisplayName is the only writable entry. Its setter assigns straight through, without
 * the same-value check or the change flag used by CellWrapper's setter. All other entries are
 * read-only pass-throughs.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;

    public class FieldBusNodeWrapper : Wrapper<IFieldBusNode>
    {
        public FieldBusNodeWrapper(IFieldBusNode originalObject) : base(originalObject)
        {
        }

        [Category("Details")]
        public string Description
        {
            get
            {
                return this.OriginalObject.Description;
            }
        }

        [Category("Details")]
        [Description("Gets or sets the display name of the object")]
        public string DisplayName
        {
            get
            {
                return this.OriginalObject.DisplayName;
            }

            set
            {
                // Assigns even when the value is unchanged.
                this.OriginalObject.DisplayName = value;
            }
        }

        [Category("Details")]
        public string MaterialNumber
        {
            get
            {
                return this.OriginalObject.MaterialNumber;
            }
        }

        [Category("Details")]
        public string Name
        {
            get
            {
                return this.OriginalObject.Name;
            }
        }

        [Category("Dtm specific")]
        public uint ProductCode
        {
            get
            {
                // ProductCode and VendorId are both read from FieldBusDescription on each access.
                return this.OriginalObject.FieldBusDescription.ProductCode;
            }
        }

        [Category("Dtm specific")]
        public string SystemTag
        {
            get
            {
                return this.OriginalObject.SystemTag;
            }
        }

        [Category("Details")]
        public string Vendor
        {
            get
            {
                return this.OriginalObject.Vendor;
            }
        }

        [Category("Dtm specific")]
        public uint VendorId
        {
            get
            {
                return this.OriginalObject.FieldBusDescription.VendorId;
            }
        }
    }
}
