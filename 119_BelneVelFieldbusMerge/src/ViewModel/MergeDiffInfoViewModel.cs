/*
 * Presents a difference record and its nested records as a merge tree node, building the whole
 * subtree recursively in the constructor. The display name and source text both come from the new
 * value, and the target text comes from the old value. The merge action is converted from the
 * difference kind.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.FieldbusMerge.ViewModel
{
    public class MergeDiffInfoViewModel : NotifyPropertyChanged, IMergeNode
    {
        private ObservableCollection<MergeDiffInfoViewModel> childrenList;
        public MergeAction mergeAction;
        public MergeDiffInfoViewModel(IDifferenceInformation diff)
        {
            Name = diff.NewValue;
            TargetText = diff.OldValue;
            SourceText = diff.NewValue;
            mergeAction = DifferenceHelpers.ConvertDiffStatus(diff.DiffType);
            childrenList = new ObservableCollection<MergeDiffInfoViewModel>();
            foreach (IDifferenceInformation childDiff in diff.Children)
            {
                childrenList.Add(new MergeDiffInfoViewModel(childDiff));
            }
            IsVisible = true;
        }

        public IReadOnlyCollection<IMergeNode> Children => childrenList;

        public string TargetText { get; }

        public string SourceText { get; }

        public bool HasChildren
        {
            get
            {
                return (childrenList == null) ? false : childrenList.Any();
            }
        }

        public object Icon { get; }

        private bool isExpanded;

        public bool IsExpanded
        {
            get => isExpanded;

            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    FirePropertyChanged(() => IsExpanded);
                }
            }
        }

        public bool IsSelected { get; set; }

        public bool IsVisible { get; set; }

        /// <summary>
        /// Any node with children reports IfDifferentTakeSource whatever its own record's kind, so
        /// a group always appears as changed.
        /// </summary>
        public MergeAction MergeAction => HasChildren ? MergeAction.IfDifferentTakeSource : mergeAction;

        public MergeStatus MergeStatus { get; }

        public string Name { get; }

        /// <summary>
        /// Never assigned, so every node built here has no parent.
        /// </summary>
        public IMergeNode Parent { get; }

        public bool? SourceSelected { get; set; }

        /// <summary>
        /// Expand and Collapse apply the same state to the whole subtree. Each level raises its own
        /// change notification only when its value actually changes.
        /// </summary>
        public void Expand()
        {
            IsExpanded = true;

            foreach (MergeDiffInfoViewModel childNode in childrenList)
            {
                childNode.Expand();
            }
        }

        public void Collapse()
        {
            IsExpanded = false;

            foreach (MergeDiffInfoViewModel childNode in childrenList)
            {
                childNode.Collapse();
            }
        }
    }
}
