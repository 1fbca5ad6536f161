/*
 * Leaf node that shows one comparison result under a name chosen by the caller. Its values, change
 * flags and selection state all read from or write to that result, and it never creates children.
 */
using System.Collections.Generic;

using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SimpleValueViewModel : TreeModelBase
  {
    private readonly string displayName;

    public SimpleValueViewModel(TreeModelBase parent, string displayName, IComparisonResult comparisonResult) : base(parent)
    {
      this.displayName = displayName;
      ValueResult = comparisonResult;
    }

    public override object ActualObject
    {
      get
      {
        return ValueResult.ActualObject;
      }
    }

    public override bool ChildrenHaveChanges
    {
      get
      {
        return ValueResult.ChildrenHaveChanges;
      }
    }

    public override object CompareObject
    {
      get
      {
        return ValueResult.CompareObject;
      }
    }

    public override string DisplayName
    {
      get
      {
        return displayName;
      }
    }

    public override bool HasChanges
    {
      get
      {
        return ValueResult.HasChanges;
      }
    }

    /// <summary>
    /// Every pass-through member dereferences this result, so the constructor needs a non-null one.
    /// </summary>
    protected IComparisonResult ValueResult { get; private set; }

    public override bool HasChildren()
    {
      return false;
    }

    protected override void ApplyIsActualObjectSelected(bool? value)
    {
      ValueResult.IsActualObjectSelected = value;
    }

    protected override IEnumerable<TreeModelBase> CreateChildren()
    {
      yield break;
    }

    protected override bool? GetIsActualObjectSelected()
    {
      return ValueResult.IsActualObjectSelected;
    }
  }
}
