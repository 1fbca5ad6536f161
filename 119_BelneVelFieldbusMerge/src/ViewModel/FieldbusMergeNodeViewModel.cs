/*
 * Wraps a tree of fieldbus merge nodes in a parallel tree of view models for a merge tree view.
 * The constructor mirrors the wrapped node's children recursively, and each child keeps its parent
 * so selection can travel both ways. SourceSelected pushes a value down through SetSelected and
 * then asks the parent to recompute its tri-state through UpdateParentSelection. The four Show
 * filters are pushed down the same way, and each node filters itself after its children. A node
 * reports its own merge action, or IfDifferentTakeSource when only descendants differ.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BelneVel.FieldbusMerge.ViewModel
{
    public class FieldbusMergeNodeViewModel : NotifyPropertyChanged, IMergeNode, IMergeFilters, IMergeOptions, IParentSelector
    {
        private ObservableCollection<FieldbusMergeNodeViewModel> childrenList;
        private readonly IFieldbusMergeNode fieldbusMergeNode;
        /// <summary>
        /// Filter and selection fields are set directly rather than through their setters. Those
        /// setters walk childrenList and call Filter, but the child list is only built by the last
        /// call.
        /// </summary>
        internal FieldbusMergeNodeViewModel(IFieldbusMergeNode fieldbusMergeNode, FieldbusMergeNodeViewModel parentNode)
        {
            Parent = parentNode;

            this.fieldbusMergeNode = fieldbusMergeNode;

            IsExpanded = true;
            isVisible = true;
            isSelected = false;
            sourceSelected = false;
            showAdd = true;
            showChange = true;
            showDelete = true;
            showNone = true;

            InitializeChildrenList();
        }

        public bool CanShowAdd
        {
            get 
            { 
                // True when this node itself is an Add, or when any direct child's aggregated
                // MergeAction is Add. A parent whose children are only added therefore still
                // offers the filter. The other three CanShow properties follow the same rule for
                // their action.
                if (fieldbusMergeNode.GetMergeAction() != MergeAction.Add)
                    return childrenList.Any(child => child.MergeAction == MergeAction.Add);

                return true;
            }
        }

        public bool CanShowChange
        {
            get
            {
                if (fieldbusMergeNode.GetMergeAction() != MergeAction.IfDifferentTakeSource)
                    return childrenList.Any(child => child.MergeAction == MergeAction.IfDifferentTakeSource);

                return true;
            }
        }

        public bool CanShowDelete
        {
            get
            {
                if (fieldbusMergeNode.GetMergeAction() != MergeAction.Delete)
                    return childrenList.Any(child => child.MergeAction == MergeAction.Delete);

                return true;
            }
        }

        public bool CanShowNone
        {
            get
            {
                if (fieldbusMergeNode.GetMergeAction() != MergeAction.None)
                    return childrenList.Any(child => child.MergeAction == MergeAction.None);

                return true;
            }
        }

        private bool showAdd;

        public bool ShowAdd
        {
            get { return showAdd; }

            set
            {
                if (value == showAdd)
                {
                    return;
                }
                // Each child's setter applies the value to its own subtree and filters itself, so
                // descendants are filtered before this node's Filter runs. The early return avoids
                // repeating that walk when the value is unchanged.
                showAdd = value;
                FirePropertyChanged(() => ShowAdd);
                childrenList.ForEach(child =>
                {
                    child.ShowAdd = showAdd;
                });
                Filter();
            }
        }

        private bool showChange;

        public bool ShowChange
        {
            get { return showChange; }

            set
            {
                if (value == showChange)
                {
                    return;
                }
                showChange = value;
                FirePropertyChanged(() => ShowChange);
                childrenList.ForEach(child =>
                {
                    child.ShowChange = showChange;
                });
                Filter();
            }
        }

        private bool showDelete;

        public bool ShowDelete
        {
            get { return showDelete; }

            set
            {
                if (value == showDelete)
                {
                    return;
                }
                showDelete = value;
                FirePropertyChanged(() => ShowDelete);
                childrenList.ForEach(child =>
                {
                    child.ShowDelete = showDelete;
                });
                Filter();
            }
        }

        private bool showNone;

        public bool ShowNone
        {
            get { return showNone; }

            set
            {
                if (value == showNone)
                {
                    return;
                }
                showNone = value;
                FirePropertyChanged(() => ShowNone);
                childrenList.ForEach(child =>
                {
                    child.ShowNone = showNone;
                });
                Filter();
            }
        }



        public IReadOnlyCollection<IMergeNode> Children
        {
            get { return childrenList; }
        }

        public bool HasChildren
        {
            get
            {
                return childrenList.Count > 0;
            }
        }

        public object Icon
        {
            get
            {
                return fieldbusMergeNode.Icon;
            }
        }

        public bool IsExpanded
        {
            get;
            set;
        }

        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value == isSelected)
                {
                    return;
                }
                isSelected = value;
                FirePropertyChanged(() => IsSelected);
            }
        }

        private bool isVisible;

        public bool IsVisible
        {
            get
            {
                // A node hidden by its own filter stays shown while any child is visible, keeping
                // the path to that descendant open. For example, a None parent with an Add child
                // stays visible when ShowNone is off.
                if (isVisible)
                    return isVisible;

                return Children.Any(child => child.IsVisible);
            }
            set
            {
                isVisible = value;
                FirePropertyChanged(() => IsVisible);
            }
        }

        public MergeAction MergeAction
        {
            get
            {
                // The wrapped node's own action wins when it is not None. Otherwise, any
                // descendant with an action makes this node report IfDifferentTakeSource, and only
                // a subtree without actions reports None.
                MergeAction fieldbusMergeAction = fieldbusMergeNode.GetMergeAction();
                if (fieldbusMergeAction != MergeAction.None)
                    return fieldbusMergeAction;
                if (childrenList.Any(child => child.MergeAction != MergeAction.None))
                    return MergeAction.IfDifferentTakeSource;

                return fieldbusMergeAction;
            }
        }

        public MergeStatus MergeStatus => null;

        public string Name
        {
            get
            {
                return fieldbusMergeNode.Name;
            }
        }

        public IMergeNode Parent { get; }
        private bool? sourceSelected;

        public bool? SourceSelected
        {
            get { return sourceSelected; }
            set
            {
                // Children receive the value through SetSelected, which does not call back up. The
                // upward recomputation therefore starts once from here instead of once per
                // descendant.
                sourceSelected = value;

                childrenList?.ForEach(child => child.SetSelected(value));

                if (Parent is IParentSelector parentSelector)
                {
                    parentSelector.UpdateParentSelection();
                }
                FirePropertyChanged(() => SourceSelected);
            }
        }

        private bool showOnlyChanges;

        public bool ShowOnlyChanges
        {
            get { return false; }

            set
            {
                if (value == showOnlyChanges)
                {
                    return;
                }
                showOnlyChanges = value;
                FirePropertyChanged(() => ShowOnlyChanges);
                childrenList.ForEach(child =>
                {
                    child.ShowOnlyChanges = showOnlyChanges;
                });
                Filter();
            }
        }

        public bool SupportsSelectSource => true;

        public bool SupportsSelectTarget => true;

        public bool SupportsShowOnlyChanges => true;

        public void SelectSource()
        {
            // Nodes without an action of their own get null instead of true. The setter pushes
            // this value down and asks the parent to recompute. Each child's SelectSource then
            // overwrites its own value and again asks this node to recompute from its children.
            SourceSelected = fieldbusMergeNode.GetMergeAction() == MergeAction.None ? null : true;
            childrenList.ForEach(child =>
            {
                child.SelectSource();
            });
        }

        public void SelectTarget()
        {
            SourceSelected = false;
            childrenList.ForEach(child =>
            {
                child.SelectTarget();
            });
           
        }

        public void UpdateParentSelection()
        {
            if (!Children.Any())
                return;

            // Tri-state from the children's values. All true gives true unless this node is a
            // Delete. Otherwise, any child that is null or true gives null, and only when every
            // child is false does the result become false. For example, children true and false
            // give null, and all true under a Delete node also give null.
            if (AllChildrenSelected && fieldbusMergeNode.GetMergeAction() != MergeAction.Delete)
                sourceSelected = true;
            else if (AnyChildUnselected)
                sourceSelected = null;
            else
                sourceSelected = false;

            // The notification is raised explicitly because the field was written directly; the
            // recomputation then continues toward the root.
            FirePropertyChanged(() => SourceSelected);

            (Parent as IParentSelector)?.UpdateParentSelection();
        }



        public IFieldbusMergeNode MergeNode => fieldbusMergeNode;

        private bool AllChildrenSelected => Children.All(x => x.SourceSelected.HasValue && x.SourceSelected.Value);
        private bool AnyChildUnselected => Children.Any(x => !x.SourceSelected.HasValue || x.SourceSelected.Value);


        /// <summary>
        /// Delegates straight to the wrapped node; the child view models are not consulted here.
        /// </summary>
        public IEnumerable<IDtmMergeActionTask> GetMergeAction()
        {
            return fieldbusMergeNode.GetMergeActionTask();
        }

        public int GetNumberOfChanges()
        {
            // Counts one change for each node in the subtree whose configurations differ locally.
            // A differing node with two differing leaf children gives 3.
            int numberOfChanges = 0;
            foreach(FieldbusMergeNodeViewModel child in childrenList)
            {
                numberOfChanges += child.GetNumberOfChanges();
            }
            if (fieldbusMergeNode.AreConfigurationsDifferentLocal)
                numberOfChanges++;

            return numberOfChanges;
        }

        public void ResetState()
        {
            fieldbusMergeNode.ResetState();

            foreach(FieldbusMergeNodeViewModel child in childrenList)
            {
                child.ResetState();
            }

            // MergeAction is derived from the wrapped node and the children, so the view is told
            // to read it again after the reset.
            FirePropertyChanged(() => MergeAction);
        }

        public void SetSelected(bool? selected)
        {
            // Writes the whole subtree without calling UpdateParentSelection, so it serves only
            // downward propagation.
            sourceSelected = selected;
            childrenList?.ForEach(child => child.SetSelected(selected));
            FirePropertyChanged(() => SourceSelected);
        }

        private void Filter()
        {
            // Visibility depends only on the wrapped node's own action. None entries are also
            // hidden while the showOnlyChanges field is set.
            switch (fieldbusMergeNode.GetMergeAction())
            {
                case MergeAction.Add:
                    IsVisible = showAdd;
                    break;

                case MergeAction.IfDifferentTakeSource:
                    IsVisible = showChange;
                    break;

                case MergeAction.Delete:
                    IsVisible = showDelete;
                    break;

                case MergeAction.None:
                    IsVisible = showNone && !showOnlyChanges;
                    break;

                default:
                    isVisible = false;
                    break;
            }
        }

        private void InitializeChildrenList()
        {
            // Builds the view-model tree once and recursively, since each child's constructor
            // builds its own children. Nothing in this class rebuilds the list later.
            childrenList = new ObservableCollection<FieldbusMergeNodeViewModel>();

            foreach(IFieldbusMergeNode mergeNode in fieldbusMergeNode.Children)
            {
                FieldbusMergeNodeViewModel childMergeNode = new FieldbusMergeNodeViewModel(mergeNode, this);
                childrenList.Add(childMergeNode);
            }
        }
    }
}
