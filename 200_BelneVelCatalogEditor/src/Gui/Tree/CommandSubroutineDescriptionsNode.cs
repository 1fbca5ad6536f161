/*
 * Presents a list of command subroutine descriptions as a folder node with a fixed name, whose
 * children mirror that list. The constructor fills the children once. When the node is attached to
 * its tag, it rebinds to the Commands list of the owning device interface, subscribes to that
 * list's changes and refills the children. Detaching unsubscribes. Every change on the list
 * rebuilds the children and raises a Reset notification. Drops go to the drag-and-drop helper,
 * with the list's owner as the target.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class CommandSubroutineDescriptionsNode : AbstractTreeItemNode
    {
        /// <summary>
        /// OnAssignedToTag replaces this list. The field therefore holds the same list object that
        /// was subscribed, so OnUnassignedFromTag unsubscribes from the right one.
        /// </summary>
        private IDomainObjectList<ICommandSubroutineDescription> parameterDescriptions;

        public CommandSubroutineDescriptionsNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<ICommandSubroutineDescription> item)
            : base(provider, dragNDropHelper, null)
        {
            this.parameterDescriptions = item;
            this.UpdateInnerList();
        }

        public override object Object => this.parameterDescriptions;

        /// <summary>
        /// The parent is the domain object that owns the list, and CanAdd and Add pass it to the
        /// helper as the drop target.
        /// </summary>
        public override object Parent => this.parameterDescriptions.Context;

        
        public override string DisplayName => Resources.TxtFolderCommandSubroutineDescriptions;

        public override object Image => Resources.TreeFolderCommandSubroutineDescriptions;

        public override string ImageName => "CommandSubroutines";

        public override bool AllowRename => false;

        

        /// <summary>
        /// Rebuilds the children from scratch in list order. An empty list leaves the node with no
        /// children.
        /// </summary>
        protected override void UpdateInnerList()
        {
            this.innerList.Clear();
            foreach (ICommandSubroutineDescription domObj in this.parameterDescriptions)
            {
                this.innerList.Add(domObj);
            }
        }

        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return this.dragNDropHelper.CanDrop(dataObject, this.Parent as IDomainObject);
        }

        public override void Add(IDataObject dataObject, int index)
        {
            this.dragNDropHelper.CreateObject(dataObject, this.Parent as IDomainObject);
        }

        protected override void OnAssignedToTag()
        {
            // Requires the list's context to be an IDeviceInterface. Otherwise the as cast yields
            // null and reading Commands on this line throws.
            this.parameterDescriptions = (this.parameterDescriptions.Context as IDeviceInterface).Commands;
            this.parameterDescriptions.ListChanged += this.OnDeviceInterfacesListChanged;
            this.UpdateInnerList();
        }

        protected override void OnUnassignedFromTag()
        {
            this.parameterDescriptions.ListChanged -= this.OnDeviceInterfacesListChanged;
        }

        private void OnDeviceInterfacesListChanged(object sender, ListChangedEventArgs e)
        {
            this.UpdateInnerList();
            // A Reset with index 0 tells listeners to reload the whole child list, whatever kind
            // of change arrived in e.
            base.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
        }
    }
}
