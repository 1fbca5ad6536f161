/*
 * Tree node for an option description: it shows the option's signals and files as children and
 * opens an editor bound to the option on double click.
 */
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.Gui.OldEditors;
using BelneVel.CatalogEditor.ViewModel;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class OptionDescriptionNode : TreeNodeGeneric<IOptionDescription>
  {
    public OptionDescriptionNode(IStructureProvider provider, ISite site, IOptionDescription item) :
        base(provider, site, item)
    {
    }

    public override object Image
    {
      get { return Properties.Resources.OptionDescription; }
    }

    public override string ImageName
    {
      get { return "Resources.OptionDescription"; }
    }

    /// <summary>
    /// A new editor and model are built on every double click, over Item, the object store and the
    /// IAtomsServices service. The method always reports true along with the title and icon
    /// resource keys.
    /// </summary>
    public override bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
    {
      var editor = new OptionDescriptionEditor();
      var model = new OptionDescriptionModel(Item, ObjectStore, this.GetService<IAtomsServices>());
      editor.Model = model;

      providedControl = editor;
      titleKey = "OptionDescriptionTitle";
      iconKey = "OptionDescription";
      return true;
    }

    /// <summary>
    /// Exactly two children, always signals first and files second.
    /// </summary>
    protected override void UpdateInnerList()
    {
      InnerList.Clear();
      InnerList.Add(Item.Signals);
      InnerList.Add(Item.Files);
    }
  }
}
