/*
 * Wraps a safety-configuration merge node for a merge tree view, adding display text, icons,
 * filtering and a three-state choice between source and target. A view model built without a
 * parent node is a root. AddChildrenList creates child view models over new non-root model nodes,
 * so the actions in the tree come from the children's parameter comparisons. Selection flows both
 * ways: setting SourceSelected pushes the value down through SetSelected and then asks the direct
 * parent to recompute its state from its children. A filter flag set on a node is copied to each
 * child before the node filters itself, and a node stays shown while any child is visible.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.Properties;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;

namespace BelneVel.Diff.ContextMerge.Safety
{
    public class SafetyConfigMergeNodeViewModel : NotifyPropertyChanged, IMergeNode
    {
        private readonly ISafetyConfigMergeNode safetyConfigMergeNode;
        private readonly ObservableCollection<SafetyConfigMergeNodeViewModel> childrenList;
        private readonly bool isParent;
        /// <summary>
        /// True means take the source and false means keep the target. Null is a mixed or
        /// nothing-to-take state, as set by SelectSource and UpdateParentSelection.
        /// </summary>
        private bool? sourceSelected;
        private bool isSelected;
        /// <summary>
        /// The node's own visibility as set by Filter; the IsVisible getter also counts visible
        /// children.
        /// </summary>
        private bool isVisible;
        private bool showAdd;
        private bool showChange;
        private bool showDelete;
        private bool showNone;
        private bool showOnlyChanges;
        /// <summary>
        /// Only a root whose group name equals this text enables merging and shows the enabled
        /// tooltip.
        /// </summary>
        private readonly string safetyBaseParameterGroupName = "Safety configuration";

        /// <summary>
        /// Starts collapsed, visible and unselected, with the target chosen and every action filter
        /// switched on.
        /// </summary>
        public SafetyConfigMergeNodeViewModel(ISafetyConfigMergeNode safetyConfigMergeNode,
                                              SafetyConfigMergeNodeViewModel parentNode = null)
        {
            Parent = parentNode;
            isParent = Parent == null;
            this.safetyConfigMergeNode = safetyConfigMergeNode;

            IsExpanded = false;
            isVisible = true;
            isSelected = false;
            sourceSelected = false;

            showAdd = true;
            showChange = true;
            showDelete = true;
            showNone = true;

            childrenList = new ObservableCollection<SafetyConfigMergeNodeViewModel>();
        }

        public IReadOnlyCollection<IMergeNode> Children => childrenList;

        public bool HasChildren => childrenList.Count > 0;

        public bool IsExpanded { get; set; }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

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

        /// <summary>
        /// A node whose own flag is off still reports visible while any child, checked recursively,
        /// is visible, so a group row stays on screen for its matching rows.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (isVisible)
                {
                    return isVisible;
                }

                return childrenList.Any(child => child.IsVisible);
            }

            set
            {
                isVisible = value;
                FirePropertyChanged(() => IsVisible);
            }
        }

        public object Icon
        {
            get
            {
                if (isParent)
                {
                    return GetSafetyIcon();
                }

                return null;
            }
        }

        /// <summary>
        /// Each read saves the resource icon into a new stream and decodes its first frame.
        /// BitmapCacheOption.OnLoad loads the pixels at once, so the frame stays usable after the
        /// stream is disposed.
        /// </summary>
        public object InformationIcon
        {
            get
            {
                using (var iconStream = new MemoryStream(1000))
                {
                    Resources.Information.Save(iconStream);
                    return new IconBitmapDecoder(iconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
                }
            }
        }

        public string InformationToolTip
        {
            get
            {
                if (isParent && TargetName.Equals(safetyBaseParameterGroupName))
                {
                    return Resources.EnabledMerge;
                }

                return Resources.DisabledMerge;
            }
        }

        public bool IsMergeVisibility
        {
            get
            {
                if (isParent)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsEnabledMerge
        {
            get
            {
                if (isParent && TargetName.Equals(safetyBaseParameterGroupName))
                {
                    return true;
                }

                return false;
            }
        }

        public FontWeight SelectedFontWeight
        {
            get
            {
                if (isParent)
                {
                    return FontWeights.Bold;
                }

                return FontWeights.Normal;
            }
        }

        /// <summary>
        /// The node's own action wins. If it has none, any child with an action turns the result
        /// into Change. A root's model node always returns None, so a root with one Add child
        /// reports Change.
        /// </summary>
        public MergeAction MergeAction
        {
            get
            {
                var action = safetyConfigMergeNode.GetMergeAction();

                if (action != MergeAction.None)
                {
                    return action;
                }

                if (childrenList.Any(child => child.MergeAction != MergeAction.None))
                {
                    return MergeAction.Change;
                }

                return action;
            }
        }

        public MergeStatus MergeStatus { get; } = null;

        public ISafetyConfigMergeNode MergeNode => safetyConfigMergeNode;

        public string Name { get; }

        /// <summary>
        /// Roots show the parameter group name; children show the variable name.
        /// </summary>
        public string TargetName => isParent == true ? safetyConfigMergeNode.TargetSafetyConfigParameterData.SafetyParameterGroupName : safetyConfigMergeNode.TargetSafetyConfigParameterData.SafetyParameterVariableName;

        public string TargetValue => isParent == true ? string.Empty : safetyConfigMergeNode.TargetSafetyConfigParameterData.Parameter;

        public string SourceName => isParent == true ? safetyConfigMergeNode.TargetSafetyConfigParameterData.SafetyParameterGroupName : safetyConfigMergeNode.TargetSafetyConfigParameterData.SafetyParameterVariableName;

        public string SourceValue => isParent == true ? string.Empty : safetyConfigMergeNode.SourceSafetyConfigParameterData.Parameter;

        public IMergeNode Parent { get; }

        /// <summary>
        /// The setter writes this node, overwrites every descendant through SetSelected, then has
        /// the direct parent recompute from its children. The recomputation does not climb beyond
        /// that parent.
        /// </summary>
        public bool? SourceSelected
        {
            get
            {
                return sourceSelected;
            }

            set
            {
                sourceSelected = value;
                childrenList?.ForEach(child => child.SetSelected(value));
                (Parent as SafetyConfigMergeNodeViewModel)?.UpdateParentSelection();
                FirePropertyChanged(() => SourceSelected);
            }
        }

        /// <summary>
        /// True when the node's own action is Add or any child's combined action is Add;
        /// CanShowChange and CanShowDelete follow the same pattern.
        /// </summary>
        public bool CanShowAdd
        {
            get
            {
                if (safetyConfigMergeNode.GetMergeAction() != MergeAction.Add)
                {
                    return childrenList.Any(child => child.MergeAction == MergeAction.Add);
                }

                return true;
            }
        }

        public bool CanShowChange
        {
            get
            {
                if (safetyConfigMergeNode.GetMergeAction() != MergeAction.Change)
                {
                    return childrenList.Any(child => child.MergeAction == MergeAction.Change);
                }

                return true;
            }
        }

        public bool CanShowDelete
        {
            get
            {
                if (safetyConfigMergeNode.GetMergeAction() != MergeAction.Delete)
                {
                    return childrenList.Any(child => child.MergeAction == MergeAction.Delete);
                }

                return true;
            }
        }

        /// <summary>
        /// All returns true for an empty list, so a childless row always allows the None filter.
        /// </summary>
        public bool CanShowNone => childrenList.All(child => child.MergeAction == MergeAction.None);

        /// <summary>
        /// The equality guard stops repeated sets. A new value is copied into each child, whose own
        /// setter refilters that child, before this node refilters. The other Show filters below
        /// work the same way.
        /// </summary>
        public bool ShowAdd
        {
            get
            {
                return showAdd;
            }

            set
            {
                if (value == showAdd)
                {
                    return;
                }

                showAdd = value;
                FirePropertyChanged(() => ShowAdd);
                childrenList.ForEach((child) => child.ShowAdd = showAdd);
                Filter();
            }
        }

        public bool ShowChange
        {
            get
            {
                return showChange;
            }

            set
            {
                if (value == showChange)
                {
                    return;
                }

                showChange = value;
                FirePropertyChanged(() => ShowChange);
                childrenList.ForEach((child) => child.ShowChange = showChange);
                Filter();
            }
        }

        public bool ShowDelete
        {
            get
            {
                return showDelete;
            }

            set
            {
                if (value == showDelete)
                {
                    return;
                }

                showDelete = value;
                FirePropertyChanged(() => ShowDelete);
                childrenList.ForEach((child) => child.ShowDelete = showDelete);
                Filter();
            }
        }

        public bool ShowNone
        {
            get
            {
                return showNone;
            }

            set
            {
                if (value == showNone)
                {
                    return;
                }

                showNone = value;
                FirePropertyChanged(() => ShowNone);
                childrenList.ForEach((child) => child.ShowNone = showNone);
                Filter();
            }
        }

        public bool ShowOnlyChanges
        {
            get
            {
                // The getter returns the stored value, which the setter stores and
                // propagates.
                return showOnlyChanges;
            }

            set
            {
                if (value == showOnlyChanges)
                {
                    return;
                }

                showOnlyChanges = value;
                FirePropertyChanged(() => ShowOnlyChanges);
                childrenList.ForEach((child) => child.ShowOnlyChanges = showOnlyChanges);
                Filter();
            }
        }

        public bool SupportsSelectSource => true;

        public bool SupportsSelectTarget => true;

        public bool SupportsShowOnlyChanges => true;

        /// <summary>
        /// Trace on a root: its own action is None, so it first becomes null and pushes null to all
        /// children. Each child then selects itself and becomes true if it has an action. Each
        /// child's setter makes the root recompute, and the root ends true only when every child is
        /// true.
        /// </summary>
        public void SelectSource()
        {
            SourceSelected = safetyConfigMergeNode.GetMergeAction() == MergeAction.None ? null : true;
            childrenList.ForEach(child => child.SelectSource());
        }

        /// <summary>
        /// Every node in the subtree ends false. Each child's setter makes this node recompute,
        /// which also yields false.
        /// </summary>
        public void SelectTarget()
        {
            SourceSelected = false;
            childrenList.ForEach(child => child.SelectTarget());
        }

        /// <summary>
        /// Unlike the SourceSelected setter, this does not call the parent, so pushing a value down
        /// a subtree does not start a recomputation at every level.
        /// </summary>
        public void SetSelected(bool? selected)
        {
            sourceSelected = selected;
            childrenList?.ForEach(child => child.SetSelected(selected));
            FirePropertyChanged(() => SourceSelected);
        }

        /// <summary>
        /// Childless nodes keep their state. If all children are true, the result is true unless
        /// this node's combined action is Delete. If any child is true or null, the result is null.
        /// Only all false gives false; for example, children true and false give null.
        /// </summary>
        public void UpdateParentSelection()
        {
            if (!Children.Any())
            {
                return;
            }

            if (Children.All(x => x.SourceSelected.HasValue && x.SourceSelected.Value) && MergeAction != MergeAction.Delete)
            {
                sourceSelected = true;
            }
            else if (Children.Any(x => !x.SourceSelected.HasValue || x.SourceSelected.Value))
            {
                sourceSelected = null;
            }
            else
            {
                sourceSelected = false;
            }

            FirePropertyChanged(() => SourceSelected);
        }

        /// <summary>
        /// The new model node gets this node's model as its parent, which makes it a non-root that
        /// compares its two parameters. The view model gets this node as Parent so that selection
        /// updates can reach it.
        /// </summary>
        public void AddChildrenList(ISafetyConfigParameterData targetParameter, ISafetyConfigParameterData sourceParameter)
        {
            var childNode = new SafetyConfigMergeNodeViewModel(new SafetyConfigMergeNode(safetyConfigMergeNode, targetParameter, sourceParameter), this);
            childrenList.Add(childNode);
        }

        /// <summary>
        /// Uses the model node's own action, not the combined MergeAction. A root's own action is
        /// None, so its flag follows ShowNone and ShowOnlyChanges, while IsVisible still keeps the
        /// root shown through visible children. Example: with ShowOnlyChanges on, a None row is
        /// hidden even when ShowNone is on.
        /// </summary>
        private void Filter()
        {
            switch (safetyConfigMergeNode.GetMergeAction())
            {
                case MergeAction.Add:
                    IsVisible = showAdd;
                    break;
                case MergeAction.Change:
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

        /// <summary>
        /// Decoded the same way as InformationIcon; only roots request it, through Icon.
        /// </summary>
        private BitmapFrame GetSafetyIcon()
        {
            using (var iconStream = new MemoryStream(1000))
            {
                Resources.WindowSafetyConfig.Save(iconStream);
                return new IconBitmapDecoder(iconStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
            }
        }
    }
}
