/*
 * Tree leaf for a parameter description whose name and change notifications come from its
 * Parameter object rather than from the description. While the node is assigned to a tag it
 * listens to the parameter's ObjectChanged event through OnItemPropertyChanged, and it detaches in
 * OnUnassignedFromTag, so the two hooks must stay paired.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System;
   using System.Windows.Forms;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms.Device;
   using BelneVel.CatalogEditor.Properties;

   internal class ParameterDescriptionNode : AbstractTreeItemNode
   {
      private readonly IParameterDescription parameterDescription;

      public ParameterDescriptionNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IParameterDescription item)
         : base(provider, dragNDropHelper, item)
      {
         this.parameterDescription = item;
      }

      protected override void OnAssignedToTag()
      {
         // Subscribes on the parameter, so changes to the parameter reach this node's handler.
         this.parameterDescription.Parameter.ObjectChanged += this.OnItemPropertyChanged;
      }

      protected override void OnUnassignedFromTag()
      {
         this.parameterDescription.Parameter.ObjectChanged -= this.OnItemPropertyChanged;
      }

      public override object Object => this.parameterDescription;

      public override string DisplayName
      {
         get
         {
            return this.parameterDescription.Parameter.DisplayName;
         }

         set
         {
            // Renaming the tree node renames the underlying parameter.
            this.parameterDescription.Parameter.DisplayName = value;
         }
      }

      public override object Image => Resources.TreeParameterDescription;

      public override string ImageName => "ParameterDescription";
   }
}
