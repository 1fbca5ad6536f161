using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// Node for a <see cref="ISignalsGroup"/> object
  /// </summary>
  internal class SignalsGroupNode : TreeNodeGeneric<ISignalsGroup>
  {
    #region Construction/Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="SignalsGroupNode"/> class.
    /// </summary>
    /// <param name="provider">
    /// The structure provider of the node.
    /// </param>
    /// <param name="site">
    /// The site of the node.
    /// </param>
    /// <param name="item">
    /// The item to initialize the member with.
    /// </param>
    public SignalsGroupNode(IStructureProvider provider, ISite site, ISignalsGroup item)
      : base(provider, site, item)
    {
    }

    #endregion

    #region Interface


    #region Public Methods

    /// <summary>
    /// Adds a subitem of TemplateType or the content of the object identified by the provided data object.
    /// </summary>
    /// <param name="dataObject">
    /// The dataObject holding the object to add.
    /// </param>
    /// <param name="index">
    /// The index for addition.
    /// </param>
    public override void Add(IDataObject dataObject, int index)
    {
      // A template takes precedence over clipboard content; when one is present, nothing from the
      // clipboard is pasted.
      var template = dataObject.GetTemplate();

      if (template != null)
      {
        // A new group gets the default group name, made unique among the sibling groups of this
        // node only.
        if (template.Type == VMTemplateTypes.SignalGroup)
        {
          var newObject = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup));
          newObject.SetDefaultName(GetUniqueGroupName());

          using (var trans = new OsTrans(ObjectStore, "Adding SignalGroup from template"))
          {
            ((IList)Item.SignalGroups).Add(newObject);
            trans.EndUpdate();
          }
        }
        else if (template.Type == VMTemplateTypes.Signal)
        {
          var newObject = ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalDeclaration));
          // Signal names are made unique across every signal under the owning option description,
          // not just this group.
          newObject.SetDefaultName(GetUniqueSignalName());

          using (var trans = new OsTrans(ObjectStore, "Adding Signal from template"))
          {
            ((IList)Item.Signals).Add(newObject);
            trans.EndUpdate();
          }
        }

        // A template of any other type is silently ignored and the clipboard is not consulted.
        return;
      }

      // Signals and groups from one data object are added in separate transactions, so an undo
      // reverts them separately.
      var clipboardSignalDeclarations = GetClipboardData<ISignalDeclaration>(dataObject).ToList();
      if (clipboardSignalDeclarations.Any())
      {
        using (var trans = new OsTrans(ObjectStore, "Adding SignalDeclaration(s)"))
        {
          foreach (var signalDecl in clipboardSignalDeclarations)
          {
            // Items whose original name differs from this group's original name are skipped
            // without notice.
            if (IsSameType(signalDecl))
            {
              InternalAdd(signalDecl);
            }
          }
          trans.EndUpdate();
        }
      }

      var clipboardSignalsGroups = GetClipboardData<ISignalsGroup>(dataObject).ToList();
      if (clipboardSignalsGroups.Any())
      {
        using (var trans = new OsTrans(ObjectStore, "Adding SignalGroup(s)"))
        {
          foreach (var signalGroup in clipboardSignalsGroups)
          {
            if (IsSameType(signalGroup))
            {
              InternalAdd(signalGroup);
            }
          }
          trans.EndUpdate();
        }
      }
    }

    /// <summary>
    /// Asks to add a subitem identified by the provided data object.
    /// Can be called by CanDrop or equavalent methods.
    /// </summary>
    /// <param name="dataObject">
    /// The dataObject holding the object to add.
    /// </param>
    /// <param name="index">
    /// The index for addition.
    /// </param>
    /// <returns>
    /// True if object can be added.
    /// </returns>
    public override bool CanAdd(IDataObject dataObject, int index)
    {
      if (base.CanAdd(dataObject, index))
      {
        return true;
      }

      // Accepts any clipboard content holding a group or signal; the type-name check is left to
      // Move and Add.
      if (!GetClipboardData<ISignalsGroup>(dataObject).ToList().Any() &&
          !GetClipboardData<ISignalDeclaration>(dataObject).ToList().Any())
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Asks to move subitem(s) identified by the provided data object to the Treenode.
    /// Called after CanDrop and Drop to modify the Treenode.
    /// </summary>
    /// <returns>
    /// True if object can be moved, otherwise false.
    /// </returns>
    public override bool CanMove(IDataObject dataObject, int index)
    {
      var clipboardSignalDeclarations = new List<ISignalDeclaration>();
      // Groups are checked first; signals are only read when no group matches, so a matching group
      // leaves the signal list empty.
      var clipboardSignalsGroupsAll = GetClipboardData<ISignalsGroup>(dataObject).ToList();
      if (!clipboardSignalsGroupsAll.Any(IsSameType))
      {
        clipboardSignalDeclarations = GetClipboardData<ISignalDeclaration>(dataObject).ToList();
        if (!clipboardSignalDeclarations.Any(IsSameType))
        {
          return false;
        }
      }

      if (clipboardSignalDeclarations.Any() && clipboardSignalsGroupsAll.Any())
      {
        // A move is refused as soon as any dropped object does not belong to the working catalog.
        return !AreCatalogObjects(clipboardSignalsGroupsAll) && !AreCatalogObjects(clipboardSignalDeclarations);
      }

      if (clipboardSignalsGroupsAll.Any())
      {
        return !AreCatalogObjects(clipboardSignalsGroupsAll);
      }

      return clipboardSignalDeclarations.Any() && !AreCatalogObjects(clipboardSignalDeclarations);
    }

    /// <summary>
    /// Moves subitem(s) identified by the provided data object to the current Treenode.
    /// </summary>
    /// <param name="dataObject">
    /// The data object holding the sub-item to move.
    /// Must match the children type.
    /// </param>
    /// <param name="index">
    /// The index of the position to move to.
    /// </param>
    public override void Move(IDataObject dataObject, int index)
    {
      var clipboardSignalsGroups = GetClipboardData<ISignalsGroup>(dataObject).ToList();
      if (clipboardSignalsGroups.Any())
      {
        MoveSignalGroups(clipboardSignalsGroups, index);
      }

      var clipboardSignalDeclarations = GetClipboardData<ISignalDeclaration>(dataObject).ToList();
      if (clipboardSignalDeclarations.Any())
      {
        MoveSignals(clipboardSignalDeclarations, index);
      }
    }

    #endregion

    #endregion

    #region Implementation


    #region Overrides

    protected override bool CanAddTemplate(VMTemplate template)
    {
      return template.Type == VMTemplateTypes.SignalGroup ||
             template.Type == VMTemplateTypes.Signal;
    }

    protected override void UpdateInnerList()
    {
      // Groups are listed before signals, so tree indices for signals start after the last group.
      InnerList.Clear();

      foreach (var signalGroup in Item.SignalGroups)
      {
        InnerList.Add(signalGroup);
      }

      foreach (var signal in Item.Signals)
      {
        InnerList.Add(signal);
      }

      // A Reset makes the tree rebuild all child nodes instead of patching single entries.
      OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    #endregion

    #region private Methods

    /// <summary>
    /// Depth-first: signals of nested groups are yielded before this group's own signals.
    /// </summary>
    private IEnumerable<ISignalDeclaration> GetAllSignals(ISignalsGroup signalsGroup)
    {
      foreach (var group in signalsGroup.SignalGroups)
      {
        foreach (var signal in GetAllSignals(group))
        {
          yield return signal;
        }
      }

      foreach (var signal in signalsGroup.Signals)
      {
        yield return signal;
      }
    }

    private IEnumerable<ISignalDeclaration> GetAllSignals(IOptionDescription optionDescription)
    {
      foreach (var signalsGroup in optionDescription.Signals)
      {
        foreach (var signal in GetAllSignals(signalsGroup))
        {
          yield return signal;
        }
      }
    }

    /// <summary>
    /// This method returns all names of the SignalsGroups of the current parent.
    /// </summary>
    /// <returns>The names of all SignalsGroups</returns>
    private IEnumerable<string> GetExistingSignalGroupNames()
    {
      foreach (var group in Item.SignalGroups)
      {
        var name = group.DefaultName();
        yield return name;
      }
    }

    /// <summary>
    /// This method returns all names of the Signals of the current parent.
    /// </summary>
    /// <returns>All names of the Signals</returns>
    private IEnumerable<string> GetExistingSignalNames()
    {
      var optionDescription = GetOptionDescription(Item);

      // without an option description there are no signals
      if (optionDescription == null)
        yield break;

      foreach (var signalDeclaration in GetAllSignals(optionDescription))
      {
        var name = signalDeclaration.DefaultName();
        yield return name;
      }
    }

    private IOptionDescription GetOptionDescription(ISignalsGroup group)
    {
      if (group == null)
      {
        return null;
      }

      var directOptionDescription = group.Parent as IOptionDescription;
      // Walks up through parent groups until an option description is found; yields null at a
      // parent of another type.
      return (directOptionDescription) ?? GetOptionDescription(group.Parent as ISignalsGroup);

    }

    /// <summary>
    /// Calculates a unique name for SignalsGroups. The default name is Signal Group if no originalName is provided.
    /// In case of copy and paste the originalName and the instance copy will be used as the reference of the
    /// pasted object.
    /// </summary>
    /// <param name="originalName">
    /// The original name of the object (optional).
    /// </param>
    /// <returns>
    /// The unique SignalsGroup name.
    /// </returns>
    private string GetUniqueGroupName(string originalName = null)
    {
      var names = GetExistingSignalGroupNames();
      // With an original name the candidate is "<name> <copy text>", so a pasted item never reuses
      // its source name unchanged.
      return originalName == null ? names.GetUniqueName(Properties.Resources.TxtSignalGroup) : names.GetUniqueName($"{originalName} {Properties.Resources.TxtCopy}");
    }

    /// <summary>
    /// Calculates a unique name for Signals. The default name is Signal if no originalName is provided.
    /// In case of copy and paste the originalName and the instance copy will be used as the reference of the
    /// pasted object.
    /// </summary>
    /// <param name="originalName">
    /// The original name of the object (optional).
    /// </param>
    /// <returns>
    /// The unique Signal name.
    /// </returns>
    private string GetUniqueSignalName(string originalName = null)
    {
      var names = GetExistingSignalNames();
      return originalName == null ? names.GetUniqueName(Properties.Resources.TxtSignal) : names.GetUniqueName($"{originalName} {Properties.Resources.TxtCopy}");
    }

    /// <summary>
    /// Inserts a SignalsGroup and any corresponding sub-items at the end of the structure, ensuring unique names.
    /// </summary>
    /// <param name="signalsGroup">
    /// The signalsGroup.
    /// </param>
    private void InternalAdd(ISignalsGroup signalsGroup)
    {
      // The name is read before adding because the added instance may differ from the source
      // object.
      var originalName = signalsGroup.DisplayName;

      var newSignalsGroup = Item.SignalGroups.Add(signalsGroup);
      // The group is renamed after insertion, so its own old name is already among the existing
      // names.
      newSignalsGroup.SetDefaultName(GetUniqueGroupName(originalName));

      // deal with sub-items
      foreach (var signalDecl in GetAllSignals(newSignalsGroup))
      {
        // Each nested signal is renamed against the whole option description, which now includes
        // the pasted ones, so names stay unique.
        var newSignalName = GetUniqueSignalName(signalDecl.DefaultName());
        signalDecl.SetDefaultName(newSignalName);
      }
    }

    /// <summary>
    /// Inserts a SignalDeclaration, ensuring unique names.
    /// </summary>
    /// <param name="signalDeclaration">
    /// The signal declaration.
    /// </param>
    private void InternalAdd(ISignalDeclaration signalDeclaration)
    {
      var originalName = signalDeclaration.DisplayName;

      var newSignalDeclaration = Item.Signals.Add(signalDeclaration);
      newSignalDeclaration.SetDefaultName(GetUniqueSignalName(originalName));
    }

    private bool IsSameType(INamedDomainObject signalGroup)
    {
      var currentName = Item.GetOriginalName();

      // when copy pasting the DefaultName does not hold the right name so use OriginalName by extensions
      var newName = signalGroup.GetOriginalName() ?? signalGroup.DefaultName();

      // An empty or missing name on either side counts as a match, so unnamed objects are always
      // accepted.
      if (string.IsNullOrEmpty(currentName) || string.IsNullOrEmpty(newName))
      {
        return true;
      }

      return currentName == newName;
    }

    private void MoveSignalGroups(List<ISignalsGroup> dropGroups, int index)
    {
      var workingCatalog = Provider.ObjectStore.Solution.WorkingCatalog;

      // All dropped groups must come from the working catalog; otherwise none is moved at all.
      if (dropGroups.Count(d => d.Root() != workingCatalog).Equals(0))
      { 
        using (var trans = new OsTrans(ObjectStore, "Moving SignalGroup(s)"))
        {
          foreach (var group in dropGroups)
          {
            // Every group is moved to the same index, so later moves land before earlier ones and
            // reverse their order.
            Provider.ObjectStore.DomainObjectManager.Move(group, Item.SignalGroups, index);
          }

          trans.EndUpdate();
        }
      }
    }

    private void MoveSignals(List<ISignalDeclaration> dropSignals, int index)
    {
      var workingCatalog = Provider.ObjectStore.Solution.WorkingCatalog;

      // Same rule as for groups: one signal outside the working catalog blocks the whole move.
      if (dropSignals.Count(d => d.Root() != workingCatalog).Equals(0))
      {
        // Tree indices count the groups first, so they are shifted into the signal list.
        var signalIndex = index < 0 ? index : Math.Max(0, index - Item.SignalGroups.Count());

        using (var trans = new OsTrans(ObjectStore, "Moving Signal(s)"))
        {
          foreach (var signal in dropSignals)
          {
            Provider.ObjectStore.DomainObjectManager.Move(signal, Item.Signals, signalIndex);
          }

          trans.EndUpdate();
        }
      }
    }

    #endregion

    #endregion
  }
}
