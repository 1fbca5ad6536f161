/*
 * Shows an IDrive in the property grid with a Details category. Vendor, catalog name and catalog
 * version are read-only there, and the material number can be edited.
 */
using System.ComponentModel;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.WorkVisualWrappers
{
    public class DriveWrapper : NamedDomainObjectWrapper<IDrive>
    {
        /// <summary>
        /// When this type is configured as a wrapper, WVPropertyGrid builds it through
        /// Activator.CreateInstance with the drive as the single argument.
        /// </summary>
        public DriveWrapper(IDrive originalObject)
            : base(originalObject)
        {
        }

        #region Properties

        #region Category Details
        [Description("The vendor of the machine")]
        [Category("Details")]
        [DisplayName("Vendor")]
        public string Vendor
        {
            get
            {
                return OriginalObject.Vendor;
            }
        }

        [Description("The name the drive had in its catalog")]
        [Category("Details")]
        [DisplayName("OriginalName")]
        public string OriginalName
        {
            get
            {
                return OriginalObject.GetOriginalName();
            }
        }

        [Description("The material number of the drive")]
        [Category("Details")]
        [DisplayName("MaterialNumber")]
        public string MaterialNumber
        {
            get { return OriginalObject.MaterialNumber; }
            // Writing an equal value does nothing, so it sets no flag. For a new value, Changes is
            // set before the write, so the store change handler in WVPropertyGrid leaves the grid
            // as it is.
            set
            {
                if (OriginalObject.MaterialNumber == value)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                OriginalObject.MaterialNumber = value;
            }
        }

        [Description("The version of the drive (Version of the catalog it comes from)")]
        [Category("Details")]
        [DisplayName("Version")]
        public System.Version Version
        {
            // Read-only, since it has no setter, and taken from the catalog the drive came from.
            get { return OriginalObject.GetOriginalCatalogVersion(); }
        }
        #endregion
        #endregion
    }
}
