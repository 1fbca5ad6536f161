/*
 * Presents a cell in a property grid with a single editable Name entry. Edits write through to the
 * cell, mark the name as user-chosen and raise the shared grid change flag.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    using System.ComponentModel;
    using Syritia.ObjectStore;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices.ExtensionMethods;

    public class CellWrapper : Wrapper<ICell>
    {
        public CellWrapper(ICell originalObject) : base(originalObject)
        {
        }

        [Description("The displayed name of this object. The user can change this name in order to better identify the object. If this value is not set, the system name of the object will be returned.")]
        [Category("Details")]
        [DisplayName("Name")]
        public string DisplayName
        {
            get
            {
                // The getter goes through the DefaultName extension and does not read DisplayName
                // directly, so the value shown and the value compared in the setter come from
                // different members.
                return this.OriginalObject.DefaultName();
            }

            set
            {
                // An unchanged value returns early, so a no-op edit sets neither the change flag
                // nor the renamed-by-user flag.
                if (this.OriginalObject.DisplayName == value)
                {
                    return;
                }

                WVPropertyGridStatics.Changes = true;
                this.OriginalObject.DisplayName = value;
                this.OriginalObject.SetIsRenamedByUserFlag(true);
            }
        }
    }
}
