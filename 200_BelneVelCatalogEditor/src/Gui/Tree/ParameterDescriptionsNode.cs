/*
 * Folder node listing the parameter descriptions of a device interface, with one child per entry
 * in the list. The constructor fills the children from the list it was handed. When the node is
 * assigned to a tag, it swaps that list for the live Parameters list of its context device
 * interface, subscribes to that list's ListChanged event and rebuilds. Each list change rebuilds
 * the children and raises a Reset so the tree rereads them. Drops are passed to the drag-and-drop
 * helper with the device interface as the target.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System;
   using System.ComponentModel;
   using System.Windows.Forms;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.DomainObjects;
   using BelneVel.Atoms;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms.Device;
   using BelneVel.CatalogEditor.Properties;
   using BelneVel.Atoms.KinematicMachine;

   internal class ParameterDescriptionsNode : AbstractTreeItemNode
   {
      private IDomainObjectList<IParameterDescription> parameterDescriptions;

      public ParameterDescriptionsNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<IParameterDescription> item)
         : base(provider, dragNDropHelper, null)
      {
         this.parameterDescriptions = item;
         this.UpdateInnerList();
      }

      /// <summary>
      /// Reads Parameters from the context each time instead of returning the stored list field.
      /// </summary>
      public override object Object => (this.parameterDescriptions.Context as IDeviceInterface).Parameters;

      public override object Parent => this.parameterDescriptions.Context;

      public override string DisplayName => Resources.TxtFolderParameterDescriptions;

      public override object Image => Resources.TreeFolderParameterDescriptions;

      public override string ImageName => "ParameterDescriptions";

      public override bool AllowRename => false;

      protected override void UpdateInnerList()
      {
         this.innerList.Clear();
         foreach (var kinematicNode in this.parameterDescriptions)
         {
            this.innerList.Add(kinematicNode);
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
         var context = this.parameterDescriptions.Context;
         // Replaces the list passed to the constructor with the context's current Parameters list
         // before subscribing, so OnUnassignedFromTag removes the handler from that same list.
         this.parameterDescriptions = (context as IDeviceInterface).Parameters;
         this.parameterDescriptions.ListChanged += this.OnDeviceInterfacesListChanged;
         this.UpdateInnerList();
      }

      protected override void OnUnassignedFromTag()
      {
         this.parameterDescriptions.ListChanged -= this.OnDeviceInterfacesListChanged;
      }

      private void OnDeviceInterfacesListChanged(object sender, ListChangedEventArgs e)
      {
         // UpdateInnerList raises no event itself, so the Reset raised here is what makes the tree
         // reread the children.
         this.UpdateInnerList();
         this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
      }
   }
}
