/*
 * Tree node for a signal declaration. Double-clicking it opens a SignalDeclarationEditor bound to
 * a new SignalDeclarationModel built from the item, the object store and the atoms services. The
 * title comes from the SignalDeclarationTitle key and no icon key is given.
 */
namespace BelneVel.CatalogEditor.Gui.Tree
{
   using System.ComponentModel;

   using BelneVel.Atoms.Device;
   using BelneVel.CatalogEditor.ViewModel;

   using Syritia.ObjectStoreUI.StructureProvider;

   internal class SignalDeclarationNode : TreeNodeGeneric<ISignalDeclaration>
   {
      public SignalDeclarationNode(IStructureProvider provider, ISite site, ISignalDeclaration item)
         : base(provider, site, item)
      {
      }

      public override bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
      {
         var editor = new SignalDeclarationEditor();
         var model = new SignalDeclarationModel(this.Item, this.ObjectStore, this.AtomsServices);
         editor.Model = model;
         providedControl = editor;
         titleKey = @"SignalDeclarationTitle";
         iconKey = null;
         return true;
      }
   }
}
