/*
 * Tree node for a servo. It shows the servo's display name, falling back to the TxtServo resource
 * text when that name is null or empty, and writes renames back to the servo. Its child list is
 * only ever cleared, so a servo appears as a leaf.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System.Windows.Forms;

   using BelneVel.Atoms.KinematicMachine;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms;

   internal class ServoNode : AbstractTreeItemNode
   {
      private IServo servo;

      public ServoNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IServo item)
         : base(provider, dragNDropHelper, item)
      {
         this.servo = item;
         this.UpdateInnerList();
      }

      public override object Object => this.servo;

      public override string DisplayName
      {
         get
         {
            if (!string.IsNullOrEmpty(this.servo.DisplayName))
            {
               return this.servo.DisplayName;
            }
            return BelneVel.CatalogEditor.Properties.Resources.TxtServo;
         }

         set
         {
            // An empty rename is stored as is, which brings back the TxtServo fallback.
            this.servo.DisplayName = value;
         }
      }

      public override object Image => BelneVel.CatalogEditor.Properties.Resources.TreeKinematikServo;

      public override string ImageName => "ServoNode";

      protected override void UpdateInnerList()
      {
         this.innerList.Clear();
      }
   }
}
