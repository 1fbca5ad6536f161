/*
 * Shows a catalog folder as a renameable node whose children are its subfolders and its contents.
 * While attached to its tag, it listens to both lists and rebuilds the children on any change
 * through the shared catalog-or-folder helper. Add, CanAdd and CanMove delegate to that helper.
 * Move handles only dragged kinematic machines, inside a transaction.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.AtomsServices;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class FolderNode : TreeNodeGeneric<IDomainCatalogFolder>
    {
        #region Fields

        /// <summary>
        /// Holds the exact list object that was subscribed, so unsubscribing targets the same
        /// instance even if Contents later returns another.
        /// </summary>
        private IDomainObjectList contentList;

        private IDomainObjectList folderList;

        /// <summary>
        /// Created on first read of ObjectCreator and reused after that. It is bound to the
        /// provider's store and to this node.
        /// </summary>
        private ObjectCreator objectCreator;

        #endregion

        #region Constructors/ Destructors

        public FolderNode(IStructureProvider provider, ISite site, IDomainCatalogFolder item)
            : base(provider, site, item)
        {
        }

        #endregion

        #region Properties

        public override string DisplayName
        {
            get
            {
                return this.Item.DisplayName;
            }
            set
            {
                this.Item.DisplayName = value;
            }
        }

        public override object Image => Resources.TreeFolder;

        public override string ImageName => "Folder";

        public ObjectCreator ObjectCreator
        {
            get
            {
                if (this.objectCreator == null)
                {
                    this.objectCreator = new ObjectCreator(this.Provider.ObjectStore, this);
                }

                return this.objectCreator;
            }
        }
        #endregion

        #region Methods

        public override void Add(IDataObject dataObject, int index)
        {
            CatalogOrFolder.Add(this.Item, dataObject, this.ObjectCreator, this.ObjectStore);
            // After the helper adds the items, a Reset with index -1 asks listeners to reload the
            // whole child list.
            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return CatalogOrFolder.CanAdd(this.Item, dataObject, this.Provider.ObjectStore);
        }

        public override bool CanMove(IDataObject dataObject, int index)
        {
            return CatalogOrFolder.CanMove(this.Item, dataObject, this.Provider.ObjectStore);
        }

        public override void Move(IDataObject dataObject, int index)
        {
            // Only kinematic machines in the drag data are considered. With none, nothing happens.
            var draggedMachines = this.GetClipboardData<IKinematicMachine>(dataObject).ToList();
            if (draggedMachines.Any())
            {
                using (var trans = new OsTrans(this.ObjectStore, "Moving machine"))
                {
                    // Only the first dragged machine is moved, to the end of this folder's
                    // contents. The drop index is not used.
                    var originalMachine = draggedMachines.First();
                    this.Provider.ObjectStore.DomainObjectManager.Move(originalMachine, this.Item.Contents, -1);
                    trans.EndUpdate();
                }
            }
        }
        #endregion

        #region Overrides

        protected override void OnAssignedToTag()
        {
            // Both lists are subscribed before the base runs. OnUnassignedFromTag releases them
            // before calling its own base.
            this.folderList = this.Item.SubFolders;
            this.folderList.ListChanged += this.OnItemListChanged;
            this.contentList = this.Item.Contents;
            this.contentList.ListChanged += this.OnItemListChanged;
            base.OnAssignedToTag();
        }

        protected override void OnUnassignedFromTag()
        {
            this.folderList.ListChanged -= this.OnItemListChanged;
            this.contentList.ListChanged -= this.OnItemListChanged;
            base.OnUnassignedFromTag();
        }

        protected override void UpdateInnerList()
        {
            // Passes subfolders, contents, the child list and the base OnListChanged callback to
            // the shared helper that rebuilds the children.
            CatalogOrFolder.UpdateInnerList(this, this.innerList, this.Item.SubFolders, this.Item.Contents, base.OnListChanged);
        }
        #endregion

        #region Events/ Handler

        private void OnItemListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change kind on either list, including a change to a single item, triggers a full
            // rebuild.
            this.UpdateInnerList();
        }
        #endregion
    }
}
