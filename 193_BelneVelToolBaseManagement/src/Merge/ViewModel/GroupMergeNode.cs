/*
 * Tree node that groups merge nodes and derives its own state from all of its descendants. The
 * descendants are every child, plus, recursively, the descendants of any child that is itself a
 * group. MergeAction summarizes the descendants' actions. SourceSelected is a tri-state value:
 * setting true or false pushes that value down to every descendant, while null marks a mixed
 * selection. AddChildren and Update recompute that selection, and Update also recomputes
 * visibility, so they should be called after the children or their states change. Dispose releases
 * the children and the icon once.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Merge.UI;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  using System.Collections.Generic;
  using System.Linq;

  using CoreUtil.Windows;
  using CoreUtil.ExtensionMethods;

  using BelneVel.Merge;

  public class GroupMergeNode : NotifyPropertyChanged, IMergeNode {
    private List<IMergeNode> childrenInternal;
    private bool isVisible;
    private bool? sourceSelected;

    public GroupMergeNode(
      [CanBeNull] IMergeNode parent,
      [CanBeNull] string name,
      [CanBeNull] object icon) {
      Icon = icon;
      Name = name;
      Parent = parent;
      IsVisible = true;
      IsExpanded = true;
    }

    public IMergeNode Parent { get; }

    public MergeStatus MergeStatus => null;

    public string Name { get; }

    public object Icon { get; private set; }
    public bool HasChildren => ChildNodes.Any();

    public IReadOnlyCollection<IMergeNode> Children => ChildNodes;

    public MergeAction MergeAction {
      get {
        // When there are no descendants, All holds vacuously and the result is SecondModified.
        // Otherwise one side is reported only when every descendant agrees on it, any other
        // difference is BothModified, and all-Equal is Equal.
        if (Descendants.All(d => d.MergeAction == MergeAction.SecondModified))
          return MergeAction.SecondModified;
        if (Descendants.All(d => d.MergeAction == MergeAction.FirstModified))
          return MergeAction.FirstModified;
        if (Descendants.Any(d => d.MergeAction != MergeAction.Equal))
          return MergeAction.BothModified;
        return MergeAction.Equal;
      }
    }

    public bool IsVisible {
      get => isVisible;
      set {
        if (value == isVisible)
          return;

        isVisible = value;
        FirePropertyChanged(() => IsVisible);
      }
    }

    public bool? SourceSelected {
      get => sourceSelected;
      set {
        if (value == sourceSelected)
          return;

        sourceSelected = value;
        FirePropertyChanged(() => SourceSelected);

        // Null means a mixed selection, so it is not pushed down. That keeps the individual
        // choices of the descendants intact.
        if (value.HasValue) {
          Descendants.ForEach(d => { d.SourceSelected = value; });
        }
      }
    }

    public bool IsExpanded { get; set; }
    public bool IsSelected { get; set; }

    internal IEnumerable<IMergeNode> Descendants {
      get {
        // The walk is depth-first and pre-order, and it is rebuilt on each enumeration, so it
        // always reflects the current tree. Nested groups appear in it as nodes themselves.
        foreach (var child in ChildNodes) {
          yield return child;
          if (child is GroupMergeNode group) {
            foreach (var n in group.Descendants) {
              yield return n;
            }
          }
        }
      }
    }

    private List<IMergeNode> ChildNodes => childrenInternal ?? (childrenInternal = new List<IMergeNode>());

    internal void AddChildren(IMergeNode node) {
      // A duplicate child, judged by Equals, is ignored.
      if (ChildNodes.Contains(node))
        return;
      ChildNodes.Add(node);
      // Only changed descendants count here. If every descendant is Equal, the list is empty and
      // the selection becomes false.
      SourceSelected = CalculateSelectionState(Descendants.Where(d => d.MergeAction != MergeAction.Equal).ToList());
    }

    internal bool? CalculateSelectionState(IList<IMergeNode> descendants) {
      // A null selection on a descendant counts as false. For example, [true, null] is neither all
      // true nor all false, so the result is null (mixed).
      if (!descendants.Any()) {
        return false;
      }

      if (descendants.All(d => d.SourceSelected.GetValueOrDefault(false))) {
        return true;
      }

      if (descendants.All(d => !d.SourceSelected.GetValueOrDefault(false))) {
        return false;
      }

      return null;
    }

    internal void Update() {
      // Unlike AddChildren, this counts every descendant, including unchanged ones.
      var descendants = Descendants.ToList();
      SourceSelected = CalculateSelectionState(descendants);

      // The group is visible when any descendant is visible, so a group with no descendants
      // becomes hidden.
      IsVisible = Descendants.Any(d => d.IsVisible);
    }


    #region Dispose

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private bool disposed;

    protected virtual void Dispose(bool disposing) {
      // The disposed flag makes repeated calls do nothing.
      if (disposed) return;
      if (disposing) {
        foreach (var child in ChildNodes) {
          (child as IDisposable)?.Dispose();
        }
        (Icon as IDisposable)?.Dispose();
        Icon = null;
      }
      disposed = true;
    }

    #endregion
  }

}
