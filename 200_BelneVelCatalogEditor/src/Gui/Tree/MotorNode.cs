/*
 * Tree node for a motor. It shows the motor's own display name, or the TxtMotor resource text when
 * that name is null or empty, and writes renames straight to the motor. UpdateInnerList only
 * clears the list, so a motor never has children in the tree.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System.Windows.Forms;

   using BelneVel.Atoms.KinematicMachine;

   using Syritia.ObjectStore;
   using Syritia.ObjectStore.Model;
   using Syritia.ObjectStoreUI.StructureProvider;
   using BelneVel.Atoms;

   internal class MotorNode : AbstractTreeItemNode
   {
      private IMotor motor;

      public MotorNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IMotor item)
         : base(provider, dragNDropHelper, item)
      {
         this.motor = item;
         this.UpdateInnerList();
      }

      public override object Object => this.motor;

      public override string DisplayName
      {
         get
         {
            if (!string.IsNullOrEmpty(this.motor.DisplayName))
            {
               return this.motor.DisplayName;
            }
            return BelneVel.CatalogEditor.Properties.Resources.TxtMotor;
         }

         set
         {
            // Stores the value as given, so an empty rename makes the getter show the TxtMotor
            // label again.
            this.motor.DisplayName = value;
         }
      }

      public override object Image => BelneVel.CatalogEditor.Properties.Resources.TreeKinematikMotor;

      public override string ImageName => "MotorNode";

      protected override void UpdateInnerList()
      {
         this.innerList.Clear();
      }
   }
}
