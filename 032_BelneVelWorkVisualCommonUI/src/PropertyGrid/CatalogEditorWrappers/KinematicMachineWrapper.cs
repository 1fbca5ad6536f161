/*
 * Presents a kinematic machine in the catalog editor's property grid, with its rows placed in the
 * Mada and Details groups by the Category attributes. KinematicType is read-only. Vendor and
 * MaterialNumber write through to the wrapped machine. Each setter returns early when the new
 * value equals the current one. Otherwise it sets the shared WVPropertyGridStatics.Changes flag
 * before writing the value, so the flag is raised only by real edits and never by re-entering the
 * same text.
 */
using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.CatalogEditorWrappers
{
    public class KinematicMachineWrapper : NamedDomainModuleWrapper<IKinematicMachine>
    {
        public KinematicMachineWrapper(IKinematicMachine originalObject) : base(originalObject)
        {
        }

        [Description("The type of the kinematic")]
        [Category("Mada")]
        [DisplayName("KinematicType")]
        public KinematicTypeEnum KinematicType
        {
            get
            {
                return OriginalObject.KinematikType;
            }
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
                if (OriginalObject.Vendor == value)
                    return;
                
                WVPropertyGridStatics.Changes = true;
                OriginalObject.Vendor = value;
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
    }
}
