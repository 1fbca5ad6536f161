/*
 * Builds a tree node for a drive whose children are the drive's slave drives, taken once in the
 * constructor. UpdateInnerList rebuilds the child list with one nested DriveNode for each slave
 * drive that the access-rights manager reports as visible, then hands over to the base class.
 */
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.TreeViews.Nodes.HardwareView
{
    internal class DriveNode : LandaliaTreeBaseNode
    {
        #region Constructors

        public DriveNode(IDrive drive, LandaliaTreeBaseNode parentNode)
            : base(drive, parentNode)
        {
            this.Drives = drive.SlaveDrives;
        }

        #endregion

        #region Public Properties

        public override string DisplayName
        {
            get
            {
                var originalName = this.Drive.GetOriginalName() ?? string.Empty;
                // Example: default name "Spindle" with original "S1" gives "Spindle (S1)". A null
                // default name falls back to the original name, which starts with itself, so it is
                // shown alone. A null original name becomes empty, and every string starts with
                // the empty string, so the default name is shown unchanged.
                var displayName = this.Drive.DefaultName() ?? originalName;
                return displayName.StartsWith(originalName)
                           ? displayName
                           : displayName + " (" + originalName + ")";
            }
        }

        public IDomainObjectList<IDrive> Drives { get; private set; }

        #endregion

        #region Private Properties
        private IDrive Drive
        {
            get
            {
                return (IDrive)this.Object;
            }
        }

        #endregion

        #region Construction

        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();
            if (!(this.Object is IDrive) || this.Drives == null || !this.Drives.Any())
            {
                return;
            }

            foreach (var drive in this.Drives)
            {
                if (this.Provider.AccessRightsManager.IsVisible(drive))
                {
                    this.InnerList.Add(new DriveNode(drive, this));
                }
            }

            base.UpdateInnerList();
        }
        #endregion

    }
}
