/*
 * Leaf node for the system machine data comparison of a machine. It starts with the actual side
 * deselected, so by default the compare side's data counts as the chosen update, and it builds a
 * RobcorLogic from the tree's first "RobCorContent" result. On merge, unless the actual side is
 * kept, it may delete the existing correction file and then copies controller generation, firmware
 * and, for catalog objects, catalog path, name and version from the compare machine onto the
 * actual one in one object-store transaction. Callers use SaveSolutionRequired and
 * RobcoreWarningRequired to decide on follow-up steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Krl2;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;
using BelneVel.MadaConfiguration;
using BelneVel.Merge;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SystemMachineDataViewModel : TreeModelBase
  {
    private readonly RobcorLogic robcorLogic;

    public SystemMachineDataViewModel(TreeModelBase parent, ComparisonTree comparisonTree) : base(parent)
    {
      ComparisonTree = comparisonTree;
      // Deselecting the actual side here makes SystemMadaUpdateSelected true until the user
      // changes it.
      comparisonTree.IsActualObjectSelected = false;

      // Null when the tree has no such result; RobcorLogic then answers false to both checks.
      var robCorComparison = ComparisonTree.FirstOrDefault(x => x.DisplayName == "RobCorContent");
      robcorLogic = new RobcorLogic(robCorComparison);
    }

    public override object ActualObject
    {
      get
      {
        // A bad image URI yields no icon instead of an exception.
        try
        {
          return TreeImages.SystemMadaImage;
        }
        catch (UriFormatException)
        {
          return null;
        }
      }
    }

    public override object ActualValue => null;

    public override bool ChildrenHaveChanges => ComparisonTree.HasChanges;

    public ComparisonTree ComparisonTree { get; }

    public override string DisplayName => Properties.Resources.SystemMachineData;

    public override string DisplayNameKey => "SystemMachineData";

    public override bool HasChanges => ComparisonTree.HasChanges;

    /// <summary>
    /// Returns the whole tree unfiltered.
    /// </summary>
    public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
    {
      return comparisonTree;
    }

    public override bool HasChildren()
    {
      return false;
    }

    protected override void ApplyIsActualObjectSelected(bool? value)
    {
      ComparisonTree.IsActualObjectSelected = value;
    }

    protected override IEnumerable<TreeModelBase> CreateChildren()
    {
      yield break;
    }

    protected override bool? GetIsActualObjectSelected()
    {
      return ComparisonTree.IsActualObjectSelected;
    }

    protected override void MergeOverride()
    {
      // A mixed selection (null) counts as not keeping the actual side, so the merge still runs.
      if (IsActualObjectSelected ?? false)
      {
        return;
      }

      // A file the user has changed is kept; that combination is what RobcoreWarningRequired
      // reports to the caller.
      if (robcorLogic.ParameterUpdateNeeded() && !robcorLogic.UserHasModifiedRobcorDat())
      {
        //Delete $robcor.dat from actual, so it can be merged from compare.
        robcorLogic.DeleteExistingRobcorDat();
      }

      PersistNewCatalogSettings(ComparisonTree.Root.ActualObject as IKinematicMachine, ComparisonTree.Root.CompareObject as IKinematicMachine);
    }

    /// <summary>
    /// True only when the update is selected and at least one changed result whose compare object
    /// is an archive object is selected on the compare side.
    /// </summary>
    public bool SaveSolutionRequired()
    {
      if (!SystemMadaUpdateSelected())
      {
        return false;
      }

      return ComparisonTree
        .Where(c=> c.HasChanges && c.CompareObject is IArchiveObject)
        .Any(a => a.IsCompareSelected());
    }

    public bool RobcoreWarningRequired()
    {
      if (!SystemMadaUpdateSelected())
      {
        return false;
      }
      return robcorLogic.ParameterUpdateNeeded() && robcorLogic.UserHasModifiedRobcorDat(); ;
    }

    /// <summary>
    /// A mixed selection (null) counts as selected.
    /// </summary>
    private bool SystemMadaUpdateSelected()
    {
      if (ComparisonTree.IsActualObjectSelected.HasValue)
      {
        return !ComparisonTree.IsActualObjectSelected.Value;
      }

      return true;
    }

    /// <summary>
    /// Does nothing unless both sides are kinematic machines; EndUpdate is called on both exit
    /// paths inside the transaction.
    /// </summary>
    private void PersistNewCatalogSettings(IKinematicMachine original, IKinematicMachine compare)
    {
      if (original == null || compare == null)
      {
        return;
      }

      using (var osTrans = new OsTrans(original, "Persist catalog settings"))
      {
        original.SetControllerGeneration(compare.GetControllerGeneration());
        original.SetFirmwareType(compare.GetFirmwareType());
        original.SetFirmwareVersion(compare.GetFirmwareVersion());

        // Non-catalog objects commit only the firmware and generation values set above.
        if (!IsCatalogObject(compare))
        {
          osTrans.EndUpdate();
          return;
        }

        original.PersistOriginalCatalogPath(GetCatalogPath(compare));
        original.PersistOriginalName(compare);
        original.PersistOriginalCatalogVersion(compare.GetOriginalCatalogVersion());

        osTrans.EndUpdate();
      }
    }

    /// <summary>
    /// A machine counts as a catalog object when it is flagged as one or when Root() returns null;
    /// a machine that is not an IObject never does.
    /// </summary>
    private static bool IsCatalogObject(IKinematicMachine kinematicMachine)
    {
      var @object = kinematicMachine as IObject;

      return @object != null && (@object.IsCatalogObject || kinematicMachine.Root() == null);
    }

    /// <summary>
    /// Prefers a stored "OriginalCatalogPath" property and otherwise uses the object's absolute
    /// path.
    /// </summary>
    private static string GetCatalogPath(IDomainObject domainObject)
    {
      return domainObject.ContainsProperty("OriginalCatalogPath") ? domainObject.GetPropertyValue<string>("OriginalCatalogPath") : domainObject.AbsolutePath();
    }
  }
}
