/*
 * Combines two comparison trees, one for a kinematic node's lower software bound and one for its
 * upper, into a single leaf row. The constructor takes the first "Value" result from each tree and
 * copies each present side into a SoftwareBound record identified by the node. The display strings
 * pad each side to five characters and join them with "°  bis  ". Selection is written to both
 * trees together, and a definite selection is reported only when the two trees agree.
 */
using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Contracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SoftwareBoundViewModel : TreeModelBase
  {
    private readonly IKinematicNode kinematicNode;
    private readonly ComparisonTree lowerTree;
    private readonly IComparisonResult lowerValueResult;
    private readonly ComparisonTree upperTree;
    private readonly IComparisonResult upperValueResult;

    public SoftwareBoundViewModel(TreeModelBase parent, IKinematicNode kinematicNode, ComparisonTree lowerTree, ComparisonTree upperTree) : base(parent)
    {
      this.kinematicNode = kinematicNode;

      this.lowerTree = lowerTree;
      // Null when the tree holds no "Value" result; the display strings then show blanks for that
      // side.
      lowerValueResult = this.lowerTree.FirstOrDefault(r => Equals(r.DisplayName, "Value"));

      this.upperTree = upperTree;
      upperValueResult = this.upperTree.FirstOrDefault(r => Equals(r.DisplayName, "Value"));

      // Id ties the record to the node, matching DisplayName.
      SoftwareBound = new SoftwareBound()
      {
        Id = kinematicNode.GetIdentifier()
      };

      if (lowerValueResult != null)
      {
        // A side that is absent keeps its default; the cast throws if a present value is not a
        // boxed double.
        if (lowerValueResult.ActualObject != null)
          SoftwareBound.ActualLowerBound = (double) lowerValueResult.ActualObject;
        if (lowerValueResult.CompareObject != null)
          SoftwareBound.CompareLowerBound=(double) lowerValueResult.CompareObject;
      }

      if (upperValueResult != null)
      {
        if (upperValueResult.ActualObject != null)
          SoftwareBound.ActualUpperBound = (double) upperValueResult.ActualObject;
        if (upperValueResult.CompareObject != null)
          SoftwareBound.CompareUpperBound = (double) upperValueResult.CompareObject;
      }
    }

    /// <summary>
    /// These values show an empty bound for a tree with no "Value" result. PadLeft(5) only aligns
    /// values up to five characters.
    /// </summary>
    public override object ActualValue => Pad(lowerValueResult?.ActualObject)+ "°  bis  " + Pad(upperValueResult?.ActualObject)+"°";

    public override bool ChildrenHaveChanges => lowerTree.HasChanges || upperTree.HasChanges;

    /// <summary>
    /// Example: lower -170 and upper 170 give " -170°  bis    170°", since "-170" is padded to five
    /// characters and "170" to five with two spaces.
    /// </summary>
    public override object CompareValue => Pad(lowerValueResult?.CompareObject) + "°  bis  " + Pad(upperValueResult?.CompareObject) + "°";

    public override string DisplayName => kinematicNode.GetIdentifier();

    public override string DisplayNameKey => "SoftwareBound";

    public override bool HasChanges => lowerTree.HasChanges|| upperTree.HasChanges;

    public SoftwareBound SoftwareBound { get; }

    public override bool HasChildren()
    {
      return false;
    }

    /// <summary>
    /// Both selection notifications are raised because both flags depend on the two trees just
    /// updated.
    /// </summary>
    protected override void ApplyIsActualObjectSelected(bool? value)
    {
      lowerTree.IsActualObjectSelected = value;
      upperTree.IsActualObjectSelected = value;

      FirePropertyChanged(() => IsActualObjectSelected);
      FirePropertyChanged(() => IsCompareObjectSelected);
    }

    protected override IEnumerable<TreeModelBase> CreateChildren()
    {
      yield break;
    }

    /// <summary>
    /// Example: lower true and upper true give true; lower true and upper false, or lower null,
    /// give null, shown as a mixed state.
    /// </summary>
    protected override bool? GetIsActualObjectSelected()
    {
      var lowerTreeIsActualObjectSelected = lowerTree.IsActualObjectSelected;
      if (lowerTreeIsActualObjectSelected.HasValue
        && lowerTreeIsActualObjectSelected == upperTree.IsActualObjectSelected)
      {
        return lowerTreeIsActualObjectSelected;
      }

      return null;
    }

    private string Pad(object actualObject)
    { 
      return (actualObject?.ToString() ?? string.Empty).PadLeft(5);
    }
  }
}
