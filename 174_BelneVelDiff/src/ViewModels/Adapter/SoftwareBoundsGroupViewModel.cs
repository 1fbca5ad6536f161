/*
 * Collects the software bound results of a machine comparison under one group node. FilterList
 * picks results whose actual object is a property description with a name containing
 * "SoftwareBound", and RemoveChildTrees detaches each of them into its own subtree. CreateChildren
 * groups those subtrees by GetNode of their root and pairs the "Lower" and "Upper" trees of each
 * group into one SoftwareBoundViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SoftwareBoundsGroupViewModel : MultiSubtreeViewModel
  {

    public SoftwareBoundsGroupViewModel(TreeModelBase parent, ComparisonTree comparisonTree)
      : base(parent, comparisonTree)
    {
    }

    public override object ActualObject => TreeImages.SoftBoundImage;

    public override object ActualValue => null;

    /// <summary>
    /// The group has no own values, so it reports no change type and no values.
    /// </summary>
    public override ChangeType ChangeType => ChangeType.None;

    public override object CompareObject => null;

    public override object CompareValue => null;

    public IComparisonResult ComparisonResult { get; protected set; }

    public override string DisplayName => Properties.Resources.SoftwareBounds;

    public override string DisplayNameKey => "SoftwareBounds";

    protected override IEnumerable<TreeModelBase> CreateChildren()
    {
      var filteredTrees = SubTrees.GroupBy(x => GetNode(x.Root));
      foreach (var group in filteredTrees)
      {
        // First throws when a group has no tree whose root name contains "Lower", or none
        // containing "Upper".
        var lowerTree = group.First(n=>n.Root.DisplayName.Contains("Lower"));
        var upperTree = group.First(n => n.Root.DisplayName.Contains("Upper"));
        yield return new SoftwareBoundViewModel(this, group.Key, lowerTree, upperTree);
      }
    }

    protected override IEnumerable<ComparisonTree> RemoveChildTrees(ComparisonTree comparisonTree)
    {
      // Materialized first so the tree is not changed while it is still being enumerated.
      var list = FilterList(comparisonTree).ToList();
      foreach (var comparisonResult in list)
      {
        yield return comparisonTree.Remove(comparisonResult, true);
      }
    }
    public static IEnumerable<IComparisonResult> FilterList(ComparisonTree comparisonTree)
    {
      foreach (var comparison in comparisonTree)
      {
        var property = comparison.ActualObject as IPropertyDescription;
        if (property != null && property.Name.Contains("SoftwareBound"))
        {
          yield return comparison;
        }
      }
    }
  }
}
