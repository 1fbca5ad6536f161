/*
 * Tree node for a physical object whose name is read from and written to the object itself. Its
 * only child is the object's GeometricFrames collection, which is added once in the constructor
 * and never rebuilt by any code here.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms;
   using BelneVel.Atoms.PhysicalObject;

   internal class PhysicalObjectNode : AbstractTreeItemNode
   {
      private IPhysicalObject physicalObject;

      public PhysicalObjectNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IPhysicalObject item)
         : base(provider, dragNDropHelper, item)
      {
         this.physicalObject = item;
         // The collection itself is the one child, not its individual frames.
         this.innerList.Add(item.GeometricFrames);
      }

      public override object Object => this.physicalObject;

      public override string DisplayName
      {
         get
         {
            return this.physicalObject.DisplayName;
         }

         set
         {
            this.physicalObject.DisplayName = value;
         }
      }

      public override object Image => BelneVel.CatalogEditor.Properties.Resources.TreePhysicalObject;

      public override string ImageName => "PhysicalObject";
   }
}
