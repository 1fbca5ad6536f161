/*
 * Top node of the comparison view tree: it keeps the ComparisonTree, exposes its root result, and
 * creates exactly one child, a MachineViewModel built with the application's access-rights
 * manager. Selection reads and writes the root result's IsActualObjectSelected.
 */
using System.Collections.Generic;
using BelneVel.AFApplicationCore;

using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class RootViewModel : TreeModelBase
  {
    public RootViewModel(TreeModelBase parent, ComparisonTree comparisonTree) : base(parent)
    {
      ComparisonTree = comparisonTree;
      ComparisonResult = comparisonTree.Root;
    }

    public IComparisonResult ComparisonResult { get; set; }

    public override string DisplayName
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Reported as changed and as having children unconditionally, so the root is always shown
    /// expandable.
    /// </summary>
    public override bool HasChanges
    {
      get { return true; }
    }

    public bool IsRootElement
    {
      get
      {
        return ComparisonResult.IsRootElement;
      }
    }

    protected ComparisonTree ComparisonTree { get; set; }

    /// <summary>
    /// Delegates to the single machine child; null when that child is not an error handler.
    /// </summary>
    public override IErrorHandler GetErrorHandler()
    {
      return Children[0] as IErrorHandler;
    }

    public override bool HasChildren()
    {
      return true;
    }

    protected override void ApplyIsActualObjectSelected(bool? value)
    {
      ComparisonResult.IsActualObjectSelected = value;
    }

    protected override IEnumerable<TreeModelBase> CreateChildren()
    {
      var accessrightsManager = TheApplication.GetService<IAccessRightsManager>();
      var machineViewModel = new MachineViewModel(this, ComparisonTree, accessrightsManager);
      yield return machineViewModel;
    }

    protected override bool? GetIsActualObjectSelected()
    {
      return ComparisonResult.IsActualObjectSelected;
    }
  }
}
