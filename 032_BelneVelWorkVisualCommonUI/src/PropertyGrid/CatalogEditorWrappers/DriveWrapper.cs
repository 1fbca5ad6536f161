/*
 * Presents a drive in the catalog editor's property grid. Vendor and MaterialNumber can be edited
 * and write straight through to the wrapped drive. OriginalName, Version and CatalogName have only
 * getters and are recomputed from the drive's catalog origin on every read. Both setters follow
 * the same rule: assigning the current value returns at once, while any other value first sets the
 * shared WVPropertyGridStatics.Changes flag and then updates the drive.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.CatalogEditorWrappers
{
    public class DriveWrapper : NamedDomainObjectWrapper<IDrive>
    {
        public DriveWrapper(IDrive originalObject) : base(originalObject)
        {
        }

        [Description("The vendor of the machine")]
        [Category("Details")]
        [DisplayName("Vendor")]
        public string Vendor
        {
            get
            {
                return OriginalObject.Vendor;
            }
            set
            {
                // String == compares ordinally, so a change in letter case alone counts as an edit
                // and raises the Changes flag.
                if (OriginalObject.Vendor == value)
                    return;
                
                WVPropertyGridStatics.Changes = true;
                OriginalObject.Vendor = value;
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

        [Description("The material number of the machine")]
        [Category("Details")]
        [DisplayName("MaterialNumber")]
        public string MaterialNumber
        {
            get
            {
                return OriginalObject.MaterialNumber;
            }
            set
            {
                if (OriginalObject.MaterialNumber == value)
                    return;

                WVPropertyGridStatics.Changes = true;
                OriginalObject.MaterialNumber = value;
            }
        }

        [Description("The version of the drive (Version of the catalog it comes from)")]
        [Category("Details")]
        [DisplayName("Version")]
        public Version Version
        {
            get
            {
                // The catalog version is returned as a Version object rather than text, so the
                // grid formats it itself.
                return OriginalObject.GetOriginalCatalogVersion();
            }
        }

        [Description("The name of the catalog the drive comes from")]
        [Category("Details")]
        [DisplayName("CatalogName")]
        public string CatalogName
        {
            get
            {
                return OriginalObject.GetOriginalCatalogName();
            }
        }
    }
}
