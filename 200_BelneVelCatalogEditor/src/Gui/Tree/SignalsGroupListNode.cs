/*
 * Tree node listing a device's signal groups. It creates a new, uniquely named signal group when a
 * SignalGroup template is dropped, and otherwise leaves adding to the base node. CanAdd also
 * accepts any clipboard data that holds signal groups.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil.ExtensionMethods;
using System.Linq;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class SignalsGroupListNode : TreeListNodeGeneric<ISignalsGroup>
  {
    public SignalsGroupListNode(IStructureProvider provider, System.ComponentModel.ISite site, IDomainObjectList<ISignalsGroup> list)
        : base(provider, site, list)
    {
    }

    public override string DisplayName
    {
      get { return Resources.TxtFolderSignals; }
    }

    public override object Image
    {
      get { return Resources.TreeFolderBases; }
    }

    public override string ImageName
    {
      get { return "Bases"; }
    }

    /// <summary>
    /// Only a SignalGroup template is handled here, and the new group is always appended, whatever
    /// index is given. All other data goes to the base Add.
    /// </summary>
    public override void Add(IDataObject dataObject, int index)
    {
      var template = dataObject.GetTemplate();
      if (template != null && template.Type == VMTemplateTypes.SignalGroup)
      {
        var names = GetExistingSignalGroupNames();
        var newName = names.GetUniqueName(Resources.TxtSignalGroup);
        // The object is created and named before the transaction opens; only adding it to List is
        // inside the transaction.
        var newSignalGroup = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup));
        newSignalGroup.SetDefaultName(newName);
        using (var transaction = new OsTrans(ObjectStore, "Adding SignalGroup from template"))
        {
          List.Add(newSignalGroup);
          transaction.EndUpdate();
        }

        return;
      }

      base.Add(dataObject, index);
    }

    public override bool CanAdd(IDataObject dataObject, int index)
    {
      if (base.CanAdd(dataObject, index))
      {
        return true;
      }

      // ToList forces the lazy clipboard sequence to be read once before checking it.
      var clipboardData = this.GetClipboardData<ISignalsGroup>(dataObject).ToList();
      if (clipboardData.Any())
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Narrows the accepted templates to SignalGroup only.
    /// </summary>
    protected override bool CanAddTemplate(VMTemplate template)
    {
      return template.Type == VMTemplateTypes.SignalGroup;
    }

    /// <summary>
    /// Lazily yields each group's default name, which GetUniqueName checks against when naming a
    /// new group.
    /// </summary>
    private IEnumerable<string> GetExistingSignalGroupNames()
    {
      foreach (var sigNode in List)
      {
        var name = sigNode.DefaultName();
        yield return name;
      }
    }
  }
}
