/*
 * Represents the root catalog in the object-store tree. Its children are the catalog's subfolders
 * and contents, rebuilt by the shared CatalogOrFolder helper whenever either list gains or loses
 * an item. Add, CanAdd, CanMove and template checks are delegated to that helper. The node also
 * moves one dragged machine into the catalog's contents, and after each solution save it
 * re-announces DisplayName, since the name is taken from the connection string's file name.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using Syritia.ObjectStore.DomainObjects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices;
    using BelneVel.CatalogEditor.ObjectStoreLogic;
    using BelneVel.CatalogEditor.ViewModel;

    internal class CatalogNode : TreeNodeGeneric<IDomainCatalog>
    {
        private readonly IDomainCatalog catalog;

        private IDomainObjectList contentsList;

        private IDomainObjectList foldersList;

        private ObjectCreator objectCreator;

        public CatalogNode(IStructureProvider provider, ISite site, IDomainCatalog item)
            : base(provider, site, item)
        {
            this.catalog = item;

            // Subscribed for the node's whole lifetime; OnSolutionSaved uses it to refresh the
            // shown name.
            ObjectStore.Solution.SolutionSaved += OnSolutionSaved;
        }

        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Only the file name without its extension is shown. "catalogs/Machines.db"
                // displays as "Machines".
                return Path.GetFileNameWithoutExtension(this.catalog.ConnectionString);
            }
        }

        public override object Image
        {
            get
            {
                return BelneVel.CatalogEditor.Properties.Resources.TreeFolder;
            }
        }

        public override string ImageName
        {
            get
            {
                return "Catalog";
            }
        }

        public override object Object
        {
            get
            {
                return this.catalog;
            }
        }

        public ObjectCreator ObjectCreator
        {
            get
            {
                // Created lazily on first use and then reused for every later add.
                if (this.objectCreator == null)
                {
                    this.objectCreator = new ObjectCreator(Provider.ObjectStore, this);
                }

                return this.objectCreator;
            }
        }

        public override object Parent
        {
            get
            {
                return this.catalog.Parent;
            }
        }

        public override void Add(IDataObject dataObject, int index)
        {
            CatalogOrFolder.Add(this.Item, dataObject, ObjectCreator, ObjectStore);
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // The result is also written to the trace output, for following drag-and-drop
            // decisions.
            bool result = CatalogOrFolder.CanAdd(this.Item, dataObject, Provider.ObjectStore);
            System.Diagnostics.Trace.WriteLine("Catalog CanAdd = " + result.ToString());
            return result;
        }

        public override bool CanDelete()
        {
            // The root catalog node can never be deleted from the tree.
            return false;
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            bool result = CatalogOrFolder.CanMove(this.Item, dataObject, Provider.ObjectStore);
            System.Diagnostics.Trace.WriteLine("Catalog CanMove = " + result.ToString());
            return result;
        }

        public override void Move(IDataObject dataObject, int index)
        {
            // Only kinematic machines in the clipboard data are considered; anything else yields
            // an empty list and nothing happens.
            List<IKinematicMachine> movedMachines = GetClipboardData<IKinematicMachine>(dataObject).ToList();
            if (!movedMachines.Any())
            {
                return;
            }

            using (var transaction = new OsTrans(ObjectStore, "Moving machine"))
            {
                // Only the first dragged machine is moved, even when several were dragged. It goes
                // into Contents with position -1 instead of the drop index.
                var machine = movedMachines.First();
                Provider.ObjectStore.DomainObjectManager.Move(machine, this.Item.Contents,
                                                          -1);
                // EndUpdate is reached only when Move returns normally; a thrown exception leaves
                // the using block without it.
                transaction.EndUpdate();
            }
        }

        protected override bool CanAddTemplate(VMTemplate template)
        {
            return CatalogOrFolder.CanAddTemplate(template);
        }

        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            // The list instances are stored so the same objects are unsubscribed in
            // OnUnassignedFromTag.
            this.foldersList = this.catalog.SubFolders;
            this.foldersList.ListChanged += OnItemListChanged;

            this.contentsList = this.catalog.Contents;
            this.contentsList.ListChanged += OnItemListChanged;

            // Builds the child list once on assignment; after that, only add and delete
            // notifications rebuild it.
            UpdateInnerList();
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            this.foldersList.ListChanged -= OnItemListChanged;
            this.contentsList.ListChanged -= OnItemListChanged;
        }

        protected override void UpdateInnerList()
        {
            CatalogOrFolder.UpdateInnerList(this, this.innerList, Item.SubFolders,
                                            Item.Contents, OnListChanged);
        }

        private void OnItemListChanged(object sender, ListChangedEventArgs e)
        {
            // Item changes and moves do not rebuild the children, because a rebuild is needed only
            // when the set of items changes.
            if (e.ListChangedType == ListChangedType.ItemAdded
                || e.ListChangedType == ListChangedType.ItemDeleted)
            {
                UpdateInnerList();
            }
        }

        private void OnSolutionSaved(object sender, EventArgs eventArgs)
        {
            // Raised as a DisplayName change so the tree re-reads the name from the connection
            // string after a save.
            OnPropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
        }
    }
}
