/*
 * Abstract base for merge-tree nodes implementing IMergeNode with change notification. It holds UI
 * state such as icon, expansion, selection, visibility and parent. IsExpanded, IsSelected and
 * IsVisible notify only on a real change, while Icon and Parent notify on every set. Subclasses
 * supply whether there are children, the merge action, the name, the source selection and the
 * visibility update.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;

using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels
{
    /// <summary>
    /// Basis für alle Tree-Nodes.
    /// </summary>
    [DebuggerDisplay("Source={SourceDisplayName} | Target={TargetDisplayName}")]
    public abstract class MadaMergeNodeViewModelBase : NotifyPropertyChanged, IMergeNode
    {
        /// <summary>
        /// The base always exposes a fixed empty array. RootMadaMergeViewModel declares its own
        /// Children collection, and that is what callers typed as that class see.
        /// </summary>
        public IReadOnlyCollection<IMergeNode> Children { get; } = new IMergeNode[0];

        public object Icon
        {
            get => icon;
            set
            {
                icon = value;
                FirePropertyChanged(() => Icon);
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (isExpanded == value)
                {
                    return;
                }

                isExpanded = value;
                FirePropertyChanged(() => IsExpanded);
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                FirePropertyChanged(() => IsSelected);
            }
        }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value)
                {
                    return;
                }
                isVisible = value;
                FirePropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Always null; no status is kept at this level.
        /// </summary>
        public MergeStatus MergeStatus => null;

        public IMergeNode Parent
        {
            get => parent;
            set
            {
                parent = value;
                FirePropertyChanged(() => Parent);
            }
        }

        /// <summary>
        /// These side properties are plain auto-properties, so changing them after binding raises
        /// no notification.
        /// </summary>
        public bool HideSourceViewModel { get; set; }

        public bool HideTargetViewModel { get; set; }
        public string SourceDisplayName { get; set; }
        public bool SourceIsNull { get; set; }
        public object SourceViewModel { get; set; }
        public string TargetDisplayName { get; set; }
        public bool TargetIsNull { get; set; }
        public object TargetViewModel { get; set; }

        public abstract bool HasChildren { get; }
        public abstract MergeAction MergeAction { get; set; }
        public abstract string Name { get; }
        /// <summary>
        /// Nullable so that a parent can report a mixed selection of its children as null.
        /// </summary>
        public abstract bool? SourceSelected { get; set; }

        /// <summary>
        /// Recomputes IsVisible for this node and, in subclasses, for its subtree.
        /// </summary>
        public abstract void UpdateIsVisible(bool showOnlyChanges);

        private object icon;
        private bool isExpanded;
        private bool isSelected;
        /// <summary>
        /// Starts as true, so new nodes are shown before any UpdateIsVisible call.
        /// </summary>
        private bool isVisible = true;
        private IMergeNode parent;
    }
}
