/*
 * Concrete tree node that derives its merge action and source selection from its children. Setting
 * SourceSelected pushes a non-null choice down to every non-Ignore child and then marks the parent
 * undecided, so tri-state selections stay consistent up the tree. UpdateIsVisible recurses through
 * the same children.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Diff.DataContracts;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    public class RootMadaMergeViewModel : MadaMergeNodeViewModelBase
    {
        /// <summary>
        /// This collection hides the base's empty Children array.
        /// </summary>
        public ObservableCollection<MadaMergeNodeViewModelBase> Children { get; } = new ObservableCollection<MadaMergeNodeViewModelBase>();
        public IComparisonResult ComparisonResult { get; set; }
        public override bool HasChildren => Children.Any();

        /// <summary>
        /// A leaf returns its stored action. With children, the action is derived: for example
        /// [Add, Add] gives Add and [Add, Ignore] gives Merge. The setter still stores a value, but
        /// the getter ignores it while children exist.
        /// </summary>
        public override MergeAction MergeAction
        {
            get
            {
                if (!HasChildren)
                {
                    return mergeAction;
                }

                var distinctMergeActionChildren = Children.Select(x => x.MergeAction).Distinct().ToList();

                var distinctMergeActionCount = distinctMergeActionChildren.Count;
                if (distinctMergeActionCount > 1)
                {
                    return MergeAction.Merge;
                }

                if (distinctMergeActionCount == 1)
                {
                    return distinctMergeActionChildren[0];
                }

                return mergeAction;
            }
            set
            {
                if (mergeAction == value)
                {
                    return;
                }

                mergeAction = value;
                FirePropertyChanged(() => MergeAction);
            }
        }

        public override string Name { get; }

        public override bool? SourceSelected
        {
            get
            {
                // A leaf, or a node whose children are all Ignore, falls back to its own stored
                // value.
                if (Children.Count == 0 || Children.All(child => child.MergeAction == MergeAction.Ignore))
                {
                    return sourceSelected;
                }

                // if all Children (where MergeAction != Ignore) are true then true
                if (Children.Where(child => child.MergeAction != MergeAction.Ignore)
                            .All(child => child.SourceSelected.HasValue && child.SourceSelected.Value))
                {
                    return true;
                }

                // if all Children (where MergeAction != Ignore) are false then false
                if (Children.Where(child => child.MergeAction != MergeAction.Ignore)
                            .All(child => child.SourceSelected.HasValue && !child.SourceSelected.Value))
                {
                    return false;
                }

                // Mixed selections end here. For example, non-Ignore children with [true, false]
                // or [true, null] give null.
                return null;
            }
            set
            {
                // The value is stored even when children exist, although the getter then ignores
                // it.
                sourceSelected = value;

                if (value != null)
                {
                    foreach (var child in Children.Where(child => child.MergeAction != MergeAction.Ignore))
                    {
                        child.SourceSelected = value;
                    }
                }

                // When the parent is a RootMadaMergeViewModel, setting null does not touch its
                // children but does reset that parent's own parent. The change therefore walks up
                // to the root, and each level raises a notification and recomputes from its
                // children.
                if (Parent != null)
                {
                    Parent.SourceSelected = null;
                }

                FirePropertyChanged(() => SourceSelected);
            }
        }

        public override void UpdateIsVisible(bool showOnlyChanges)
        {
            // A node is hidden only when showOnlyChanges is on and its action, derived from its
            // children if it has any, is Ignore.
            IsVisible = !showOnlyChanges || MergeAction != MergeAction.Ignore;
            Children.ForEach(child => child.UpdateIsVisible(showOnlyChanges));
        }

        private MergeAction mergeAction;
        private bool? sourceSelected;
    }
}
