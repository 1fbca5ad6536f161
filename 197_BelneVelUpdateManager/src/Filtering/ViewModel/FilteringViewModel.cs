/*
 * Keeps an editable tree of filter conditions in Tree and a saved snapshot in oldTree, and filters
 * the controller list using only the snapshot. NewNode or ChangeNode opens the editor and records
 * whether the next FinishNodeOperation adds a child under CurrentParent or replaces OldNode. Apply
 * copies Tree into oldTree, refreshes the collection view and recounts. Cancel rebuilds Tree from
 * oldTree. Tree is never left without a root: after a delete or a cancel that empties it, a fresh
 * And condition is added.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.Controls.DialogBase;
using BelneVel.CoreUtil.Windows;
using BelneVel.UpdateManager.Filtering.Model;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.Update.UiBase;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    public class FilteringViewModel : NotifyPropertyChanged, IFilteringViewModel
    {
        /// <summary>
        /// Refreshed after Apply and Cancel, and counted for FilteredControllerCount.
        /// </summary>
        private readonly ICollectionView collectionView;

        [NotNull]
        private readonly IReadOnlyCollection<TargetViewModel> view;

        public FilteringViewModel([NotNull] IReadOnlyCollection<TargetViewModel> view,
            [NotNull] ICollectionView collectionView)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            if (collectionView == null)
            {
                throw new ArgumentNullException(nameof(collectionView));
            }

            this.view = view;
            this.collectionView = collectionView;
            // Every new filter starts from a single And root.
            Tree.Add(
                ConditionViewModelFactory.CreateLogicalCondition(
                    LogicalOperators.And, this));

            SetEditor();
            // Saves the initial tree so ApplyFilters has a snapshot from the start.
            SaveState();
        }

        [ExcludeFromCodeCoverage]
        public ObservableCollection<IConditionViewModel> Tree { get; } =
            new ObservableCollection<IConditionViewModel>();

        private int controllerCount;

        private EditorViewModel editor;

        private int filteredControllerCount;

        /// <summary>
        /// Last applied tree. ApplyFilters reads this rather than Tree, so edits in progress change
        /// nothing shown until Apply or OK.
        /// </summary>
        private IEnumerable<IConditionViewModel> oldTree = Enumerable.Empty<IConditionViewModel>();


        [ExcludeFromCodeCoverage]
        public int ControllerCount
        {
            get => controllerCount;
            private set
            {
                controllerCount = value;
                FirePropertyChanged(nameof(ControllerCount));
            }
        }

        [ExcludeFromCodeCoverage]
        public EditorViewModel Editor
        {
            get => editor;
            set
            {
                editor = value;
                FirePropertyChanged(nameof(Editor));
            }
        }

        [ExcludeFromCodeCoverage]
        public int FilteredControllerCount
        {
            get => filteredControllerCount;
            private set
            {
                filteredControllerCount = value;
                FirePropertyChanged(nameof(FilteredControllerCount));
            }
        }

        /// <summary>
        /// CurrentParent, IsNewNode and OldNode carry the pending edit from NewNode or ChangeNode
        /// to FinishNodeOperation.
        /// </summary>
        private IConditionViewModel CurrentParent { get; set; }
        private bool IsNewNode { get; set; }

        private IConditionViewModel OldNode { get; set; }

        /// <summary>
        /// Returns true to keep an item. Anything that is not an UpdateTargetViewModel passes, and
        /// so does every item while the snapshot is invalid.
        /// </summary>
        public bool ApplyFilters(object controller)
        {
            var filteredController = controller as UpdateTargetViewModel;
            if (filteredController == null)
            {
                return true;
            }

            if (!CheckIfTreeIsValid(oldTree))
            {
                return true;
            }

            // Only the first root is evaluated, against a one-element array; the item is kept if
            // the evaluation returns any result.
            return oldTree.First()
                .Evaluate(new[] { filteredController })
                .Any();
        }

        /// <summary>
        /// Pushes enabled state down the subtree: a child is enabled only while its parent is both
        /// checked and enabled. Children without a Parent are skipped along with their descendants.
        /// </summary>
        public void ChangeCheckedState(IConditionViewModel node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            if (node.ChildrenNodeViewModels.Count <= 0)
            {
                return;
            }

            foreach (var child in node.ChildrenNodeViewModels)
            {
                if (child.Parent != null)
                {
                    child.IsEnabled = child.Parent.IsChecked && child.Parent.IsEnabled;
                    ChangeCheckedState(child);
                }
            }
        }

        public void ChangeNode(IConditionViewModel node, EditorViewModel editorInfo)
        {
            if (editorInfo == null)
            {
                throw new ArgumentNullException(nameof(editorInfo));
            }

            if (node == null)
            {
                return;
            }

            Editor = editorInfo;
            Editor.IsEnabled = true;
            OldNode = node;
            IsNewNode = false;
        }

        public void DeleteNode(IConditionViewModel node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Root nodes have no Parent, so they are removed from Tree itself.
            var parent = node.Parent?.ChildrenNodeViewModels ?? Tree;
            TreeManager.RemoveNode(node, parent);

            SetEditor();
            // Re-adds an And root if the last root was deleted.
            CheckIfEmpty();
        }

        [ExcludeFromCodeCoverage]
        public void FinishNodeOperation(IConditionViewModel node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // IsNewNode was set by the most recent NewNode or ChangeNode call.
            if (IsNewNode)
            {
                AddNode(CurrentParent, node);
            }
            else
            {
                OldNode.ChangeNode(node);
            }

            SetEditor();
        }

        public void NewNode(IConditionViewModel node, EditorViewModel editorInfo)
        {
            if (editorInfo == null)
            {
                throw new ArgumentNullException(nameof(editorInfo));
            }

            if (node == null)
            {
                return;
            }

            Editor = editorInfo;
            Editor.IsEnabled = true;
            CurrentParent = node;
            IsNewNode = true;
        }

        [ExcludeFromCodeCoverage]
        public void SetEditor()
        {
            var editorViewModel = new EditorViewModel(this);
            Editor = editorViewModel;
        }

        [ExcludeFromCodeCoverage]
        public ICommand ApplyButtonCommand
        {
            get
            {
                // A new command is built on every get. It can execute only while the edited tree
                // is valid.
                return new RelayCommand(x =>
                    {
                        Apply();
                    },
                    x =>
                    {
                        var isTreeValid = CheckIfTreeIsValid(Tree);
                        return isTreeValid;
                    });
            }
        }

        [ExcludeFromCodeCoverage]
        public ICommand CancelButtonCommand
        {
            get
            {
                return new RelayCommand(x =>
                    {
                        // Drops the edits by rebuilding Tree from the last applied snapshot.
                        ResetTree();
                        CheckIfEmpty();
                        Editor.IsEnabled = false;
                        // The command parameter must be the DialogBase that hosts this view model.
                        collectionView.Refresh();
                        ((DialogBase) x).Close();
                    });
            }
        }

        [ExcludeFromCodeCoverage]
        public ICommand OkButtonCommand
        {
            get
            {
                return new RelayCommand(x =>
                    {
                        Apply();
                        Editor.IsEnabled = false;
                        ((DialogBase) x).Close();
                    },
                    x =>
                    {
                        var isTreeValid = CheckIfTreeIsValid(Tree);
                        return isTreeValid;
                    });
            }
        }

        [ExcludeFromCodeCoverage]
        public void ReCalculateFilteredCount()
        {
            // Total and filtered counts come from separate sources: view for the total and
            // collectionView for the filtered count. If collectionView is not a CollectionView,
            // the filtered count is 0.
            ControllerCount = view.Count;
            FilteredControllerCount =
                (collectionView as CollectionView)?.Count ?? 0;
        }

        private static bool CheckIfTreeIsValid(IEnumerable<IConditionViewModel> toBeChecked)
        {
            // TreeWalker visits only checked nodes whose ancestors are all checked. Each of those
            // must be valid and enabled. Unchecked subtrees are ignored, and an empty tree counts
            // as valid.
            return
                TreeManager.TreeWalker(toBeChecked,
                    x => !x.IsChecked || x.IsValid && x.IsEnabled);
        }

        [ExcludeFromCodeCoverage]
        private void AddNode([CanBeNull] IConditionViewModel parent,
            [NotNull] IConditionViewModel newNode)
        {
            if (newNode == null)
            {
                throw new ArgumentNullException(nameof(newNode));
            }

            // A null parent adds the node as a new root in Tree.
            var parentChildren = parent?.ChildrenNodeViewModels ?? Tree;
            TreeManager.AddNode(newNode, parent, parentChildren);
        }

        [ExcludeFromCodeCoverage]
        private void Apply()
        {
            // Saves the snapshot before Refresh, because the refresh runs ApplyFilters, which
            // reads oldTree.
            SaveState();
            // Shows a wait cursor while the view filters.
            Mouse.OverrideCursor = Cursors.Wait;
            collectionView.Refresh();
            Mouse.OverrideCursor = Cursors.Arrow;
            Editor.IsEnabled = false;
            ReCalculateFilteredCount();
        }

        private void CheckIfEmpty()
        {
            if (Tree.Count == 0)
            {
                Tree.Add(
                    ConditionViewModelFactory.CreateLogicalCondition(
                        LogicalOperators.And, this));
            }
        }

        [ExcludeFromCodeCoverage]
        private void ClearTree()
        {
            Tree.Clear();
            CurrentParent = null;
        }

        private IEnumerable<IConditionViewModel> CloneTree(
            [NotNull] IEnumerable<IConditionViewModel> toClone)
        {
            if (toClone == null)
            {
                throw new ArgumentNullException(nameof(toClone));
            }

            // Builds a new list of new ConditionViewModel objects, one for each root, bound to
            // this view model.
            return toClone
                .Select(
                    conditionViewModel =>
                        new ConditionViewModel(conditionViewModel, this))
                .Cast<IConditionViewModel>()
                .ToList();
        }

        [ExcludeFromCodeCoverage]
        private void ResetTree()
        {
            ClearTree();
            foreach (var item in CloneTree(oldTree))
            {
                // Clones again instead of adding the oldTree objects, so the saved roots never
                // become part of the editable Tree.
                Tree.Add(item);
            }
        }

        [ExcludeFromCodeCoverage]
        private void SaveState()
        {
            oldTree = CloneTree(Tree).ToList();
        }
    }
}
