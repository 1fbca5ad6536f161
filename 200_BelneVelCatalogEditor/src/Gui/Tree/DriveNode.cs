/*
 * Shows a drive within a list of drives as a renameable node and handles drives dragged onto it.
 * Dropping adds each matching drive to the list as a copy that gets a numbered slave name. Moving
 * acts only when the dragged drives are either all outside the working catalog or all inside it.
 * Outside drives are added to the list; inside drives are detached from their kinematic node or
 * master drive and placed in the list. Deleting detaches the drive in the same two ways.
 * Double-clicking opens the machine configuration editor.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Device;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.MadaConfiguration.WorkVisual.View;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{

    // ReSharper disable once ClassNeverInstantiated.Global
    internal class DriveNode : DomainObjectNodeListNode<IDrive, IDrive>
    {
        #region Constructors/ Destructors

        public DriveNode(IStructureProvider provider, ISite site, IDrive drive, IDomainObjectList<IDrive> list)
            : base(provider, site, drive, list)
        {
        }

        #endregion

        #region Public Properties

        public override bool AllowRename => true;

        public override string DisplayName
        {
            get
            {
                // The label is the default name, followed by the original name in parentheses
                // unless the default name already starts with it. For example, default "Slave 2"
                // with original "X" gives "Slave 2 (X)". With no default name, the original name
                // is used alone.
                var originalName = this.Item.GetOriginalName() ?? string.Empty;
                var defaultName = this.Item.DefaultName() ?? originalName;
                return defaultName.StartsWith(originalName) ? defaultName : $"{defaultName} ({originalName})";
            }
            set
            {
                this.Item.SetDefaultName(value);
            }
        }

        /// <summary>
        /// Editing starts from the bare default name, without the parenthesised original name.
        /// </summary>
        public override string EditableDisplayName => this.Item.DefaultName();

        public override object Image => Resources.TreeKinematicDrive;

        public override string ImageName => "DriveNode";

        public override object Object => this.Item;

        #endregion

        #region Public Methods

        public override void Add(IDataObject dataObject, int index)
        {
            var dropDrives = this.GetClipboardData<IDrive>(dataObject);
            // All matching drops are added inside one transaction on this drive. Drives of another
            // type are skipped without notice.
            using (var trans = new OsTrans(this.Item))
            {
                foreach (var drive in dropDrives)
                {
                    if (this.IsSameType(drive))
                    {
                        this.InternalAdd(drive);
                    }
                }

                trans.EndUpdate();
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // True as soon as one dragged drive matches. Add then skips the ones that do not
            // match.
            return this.GetClipboardData<IDrive>(dataObject)
                .Any(this.IsSameType);
        }

        public override bool CanDelete()
        {
            return true;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            var draggedDrives = this.GetClipboardData<IDrive>(dataObject).ToList();
            // Requires at least one matching drive, and AreCatalogObjects must report false for
            // the dragged list.
            return draggedDrives.Any(this.IsSameType) && !this.AreCatalogObjects(draggedDrives);
        }

        public override void Delete()
        {
            // A drive attached to a kinematic node is removed first, and then the node's
            // MasterDrive is cleared.
            var parentNode = this.Item.KinematicNode;
            if (parentNode != null)
            {
                this.Item.Remove();

                parentNode.MasterDrive = null;
            }
            else
            {
                // Otherwise, a drive whose parent is another drive is taken out of that drive's
                // SlaveDrives in a transaction. A drive with neither parent is left in place.
                var parent = this.Item.Parent as IDrive;
                if (parent != null)
                {
                    using (var trans = new OsTrans(parent))
                    {
                        parent.SlaveDrives.Remove(this.Item);
                        trans.EndUpdate();
                    }
                }
            }

            this.UpdateInnerList();
        }

        public override void Move(IDataObject dataObject, int index)
        {
            var draggedDrives = this.GetClipboardData<IDrive>(dataObject).ToList();
            if (!draggedDrives.Any())
            {
                return;
            }

            var catalog = this.Provider.ObjectStore.Solution.WorkingCatalog;
            // Counts dragged drives whose root is not the working catalog. The branches below need
            // all or none of them, so a mixed selection changes nothing.
            var nonCatalogCount = draggedDrives.Count(d => d.Root() != catalog);

            // Cloning
            if (nonCatalogCount == draggedDrives.Count)
            {
                using (var trans = new OsTrans(this.Provider.ObjectStore, "AddingNewDrives"))
                {
                    foreach (var domainObject in draggedDrives)
                    {
                        this.List.Add(domainObject);
                    }

                    trans.EndUpdate();
                }
            }

            // Moving
            if (nonCatalogCount == 0)
            {
                using (var trans = new OsTrans(this.ObjectStore, "MovingDrive(s)"))
                {
                    foreach (var domainObject in draggedDrives)
                    {

                        var parentNode = domainObject.KinematicNode;
                        if (parentNode != null)
                        {
                            // A drive held by a kinematic node is added to this list, and then
                            // that node's MasterDrive is cleared.
                            this.List.Add(domainObject);
                            parentNode.MasterDrive = null;
                        }
                        else if (domainObject.Parent is IDrive)
                        {
                            // A drive whose parent is a drive is moved to the end of this list;
                            // index -1 means append.
                            this.Provider.ObjectStore.DomainObjectManager.Move(domainObject, this.List, -1);
                        }
                    }

                    trans.EndUpdate();
                }
            }
        }
        #endregion

        #region Overrides

        public override bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
        {
            // The editor is built from the drive's machine and the drive itself. No title key is
            // given, and the icon key is fixed.
            var viewModel = new MadaConfigurationViewModelWorkVisual(Item.GetMachine(), Item) { Site = this.Site };
            providedControl = new MadaConfigurationMainView(viewModel);

            titleKey = null;
            iconKey = "configureMada";
            return true;
        }

        #endregion

        #region Properties/ Methods

        private bool IsSameType(IDrive drive)
        {
            var originalName = this.Item.GetOriginalName();
            // The dragged drive falls back to its default name when it has no original name.
            var driveOriginalName = drive.GetOriginalName() ?? drive.DefaultName();

            // A missing or empty name on either side counts as a match. For example, "A" against a
            // drive with no names gives true, while "A" against "B" gives false.
            if (string.IsNullOrEmpty(originalName) || string.IsNullOrEmpty(driveOriginalName))
            {
                return true;
            }

            return originalName == driveOriginalName;
        }

        private void InternalAdd(IDrive dropDrive)
        {
            // The slave count is read before the add. For example, two existing slaves give "Slave
            // 3".
            var slaveName = "Slave " + (this.Item.SlaveDrives.Count + 1);
            var drive = this.List.Add(dropDrive);
            // The copy keeps the dropped drive's original name, so DisplayName later shows it
            // after the slave name, as in "Slave 3 (X)".
            drive.PersistOriginalName(dropDrive);
            drive.SetDefaultName(slaveName);
        }
        #endregion
    }
}
