/*
 * View model for a declaration merge. It turns the merge run's element descriptions into a list of
 * declaration nodes and filters their visibility with four Show flags. It also offers commands to
 * select the source or destination side, select added or added-and-changed items, and execute the
 * import. Refresh rebuilds MergeNodes from mergeRun.MergeElements, while each Show setter only
 * reapplies visibility to the existing nodes. ExecuteImport runs the merge and raises
 * ImportCompleted with the result and the destination path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using JetBrains.Annotations;

using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Editors.Resources;
using BelneVel.EditorsAdapter.Common.Properties;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;
using BelneVel.Merge;
using BelneVel.Merge.UI;

using MergeAction = BelneVel.Merge.MergeAction;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    internal class MergeViewModel : NotifyPropertyChanged
    {
        public MergeViewModel(
            MergeEditorViewModel parent,
            [NotNull] IMergeRun mergeRun,
            [NotNull] IMergeData mergeData)
        {
            if (mergeRun == null)
            {
                throw new ArgumentNullException(nameof(mergeRun));
            }
            if (mergeData == null)
            {
                throw new ArgumentNullException(nameof(mergeData));
            }

            this.mergeRun = mergeRun;
            this.Parent = parent;
            this.MergeData = mergeData;
            // Destination selection sets every node's SourceSelected to false; source selection
            // sets it to true.
            this.SelectDestinationDataCommand = new RelayCommand(o => this.SelectAll(false));
            this.SelectSourceDataCommand = new RelayCommand(o => this.SelectAll(true));
            // Import is possible when at least one node is selected for the source or is
            // indeterminate, because GetValueOrDefault(true) counts null as selected.
            this.ExecuteImportCommand = new RelayCommand(o => this.ExecuteImport(), o => this.CanExecute());
            this.SelectAllAddedCommand = new RelayCommand(o => this.SelectAllAdded(), o => this.MergeNodes.Any(x => x.MergeAction == MergeAction.Add));
            this.SelectAllAddedChangedCommand = new RelayCommand(
                o => this.SelectAllAddedChanged(),
                o => this.MergeNodes.Any(x => x.MergeAction == MergeAction.Add || x.MergeAction == MergeAction.Change));
            // Runs after the commands are created, and uses the field initializers for its first
            // visibility pass: added, changed and deleted items shown, equal items hidden.
            this.Refresh();
        }

        public event EventHandler<ImportEventArgs> ImportCompleted;

        public string DeselectAllToolTip { get; } = Resources.DeselectAllToolTip;

        public string ExecuteMergeText { get; } = Resources.ExecuteMergeButtonText;

        public ICommand ExecuteImportCommand { get; }

        public IMergeData MergeData { get; }

        public IList<DeclarationMergeNodeBase> MergeNodes
        {
            get => this.mergeNodes;

            private set
            {
                // Notification is raised only when a different list is assigned, not when the same
                // list is assigned again.
                if (Equals(value, this.mergeNodes))
                {
                    return;
                }
                this.mergeNodes = value;
                this.FirePropertyChanged(() => this.MergeNodes);
            }
        }

        public MergeEditorViewModel Parent { get; }

        public string SelectAllAddedChangedToolTip { get; } = Resources.SelectAllAddedChangedToolTip;

        public ICommand SelectAllAddedChangedCommand { get; }

        public string SelectAllAddedToolTip { get; } = Resources.SelectAllAddedToolTip;

        public ICommand SelectAllAddedCommand { get; }

        public string SelectAllToolTip { get; } = Resources.SelectAllToolTip;

        public ICommand SelectDestinationDataCommand { get; }

        public ICommand SelectSourceDataCommand { get; }

        public bool ShowAddedItems
        {
            get => this.showAddedItems;

            set
            {
                if (this.showAddedItems == value)
                {
                    return;
                }
                this.showAddedItems = value;
                this.FirePropertyChanged(() => this.ShowAddedItems);
                // Changing a filter reapplies visibility to the current nodes without rebuilding
                // them, so existing selections are kept.
                this.UpdateNodes();
            }
        }

        public bool ShowChangedItems
        {
            get => this.showChangedItems;

            set
            {
                if (this.showChangedItems == value)
                {
                    return;
                }
                this.showChangedItems = value;
                this.FirePropertyChanged(() => this.ShowChangedItems);
                this.UpdateNodes();
            }
        }

        public bool ShowDeletedItems
        {
            get => this.showDeletedItems;

            set
            {
                if (this.showDeletedItems == value)
                {
                    return;
                }
                this.showDeletedItems = value;
                this.FirePropertyChanged(() => this.ShowDeletedItems);
                this.UpdateNodes();
            }
        }

        public bool ShowEqualItems
        {
            get => this.showEqualItems;

            set
            {
                if (this.showEqualItems == value)
                {
                    return;
                }
                this.showEqualItems = value;
                this.FirePropertyChanged(() => this.ShowEqualItems);
                this.UpdateNodes();
            }
        }

        public void Refresh()
        {
            this.MergeNodes = this.UpdateAll();
        }

        /// <summary>
        /// Picks the node type from the first matching relevant object, checked in this order:
        /// variable declaration (an array node when its Id is an array access), enumeration, struc,
        /// signal, external, and otherwise a generic declaration node. The array node receives the
        /// list still pending in UpdateAll, not a copy, so anything it removes from that list never
        /// becomes a separate top-level node.
        /// </summary>
        internal static DeclarationMergeNodeBase CreateMergeNode(
            List<IMergeElementDescription> elements,
            IMergeElementDescription element)
        {
            var variableDeclaration = element.GetRelevantObject<IVariableDeclaration>();

            if (variableDeclaration != null)
            {
                if (variableDeclaration.Id.IsArrayAccess)
                {
                    var arrayMergeNode = new ArrayDeclarationMergeNode(element);
                    arrayMergeNode.ComputeChildren(elements);
                    return arrayMergeNode;
                }

                return new VariableDeclarationMergeNode(element);
            }

            var enumDeclaration = element.GetRelevantObject<IKrlEnumDeclaration>();

            if (enumDeclaration != null)
            {
                return new EnumerationMergeNode(element);
            }

            var strucDeclaration = element.GetRelevantObject<IKrlStrucDeclaration>();

            if (strucDeclaration != null)
            {
                return new StructMergeNode(element);
            }

            var signalDeclaration = element.GetRelevantObject<IKrlSignalDeclaration>();

            if (signalDeclaration != null)
            {
                return new SignalDeclarationMergeNode(element);
            }

            var krlExternal = element.GetRelevantObject<IKrlExternalBase>();

            if (krlExternal != null)
            {
                return new ExtDeclarationMergeNode(element);
            }

            return new DeclarationMergeNode(element);
        }

        /// <summary>
        /// Null is assigned as-is, which puts every node into the indeterminate state.
        /// </summary>
        internal void SelectAll(bool? source)
        {
            foreach (var node in this.MergeNodes)
            {
                node.SourceSelected = source;
            }
        }

        private bool CanExecute()
        {
            return this.MergeNodes.Any(x => x.SourceSelected.GetValueOrDefault(true));
        }

        /// <summary>
        /// Runs the merge synchronously and reports the destination path together with the result.
        /// </summary>
        private void ExecuteImport()
        {
            var result = this.mergeRun.Execute();
            this.ImportCompleted?.Invoke(this, new ImportEventArgs(false, result, this.MergeData.DestinationPath));
        }

        /// <summary>
        /// Builds the filter mask from the Show flags. With only changed and added shown, the
        /// result is Change | Add. Equal items map to VisibilityFlags.None, which is distinct from
        /// Nothing, the value used when every flag is off.
        /// </summary>
        private VisibilityFlags GetCurrentVisibilityFlag()
        {
            VisibilityFlags visibility = VisibilityFlags.Nothing;

            if (this.ShowEqualItems)
            {
                visibility |= VisibilityFlags.None;
            }

            if (this.ShowChangedItems)
            {
                visibility |= VisibilityFlags.Change;
            }

            if (this.ShowAddedItems)
            {
                visibility |= VisibilityFlags.Add;
            }

            if (this.ShowDeletedItems)
            {
                visibility |= VisibilityFlags.Delete;
            }

            return visibility;
        }

        /// <summary>
        /// Selects added nodes and also deselects every other node, so earlier selections are
        /// replaced rather than extended.
        /// </summary>
        private void SelectAllAdded()
        {
            foreach (var node in this.MergeNodes)
            {
                node.SourceSelected = node.MergeAction == MergeAction.Add;
            }
        }

        private void SelectAllAddedChanged()
        {
            foreach (var node in this.MergeNodes)
            {
                node.SourceSelected = node.MergeAction == MergeAction.Add || node.MergeAction == MergeAction.Change;
            }
        }

        /// <summary>
        /// Drains a copy of the merge elements from the front, turning each into a node. Each node
        /// gets its visibility before it joins the collection, so a view bound to it never shows
        /// unfiltered nodes.
        /// </summary>
        private IList<DeclarationMergeNodeBase> UpdateAll()
        {
            var mergeNodes = new ObservableCollection<DeclarationMergeNodeBase>();
            var currentVisibility = this.GetCurrentVisibilityFlag();
            var elements = new List<IMergeElementDescription>(this.mergeRun.MergeElements);
            while (elements.Count > 0)
            {
                var element = elements[0];
                elements.RemoveAt(0);

                var mergeNode = CreateMergeNode(elements, element);
                this.UpdateNodeVisibility(mergeNode, currentVisibility);
                mergeNodes.Add(mergeNode);
            }
            return mergeNodes;
        }

        private void UpdateNodes()
        {
            var currentVisibility = this.GetCurrentVisibilityFlag();
            foreach (var node in this.MergeNodes)
            {
                this.UpdateNodeVisibility(node, currentVisibility);
            }
        }

        /// <summary>
        /// Works depth-first: children are always updated first, and a node with any visible child
        /// is shown whatever its own action. For example, a Change node with an Add child, filtered
        /// to Add only, stays visible because of the child. Otherwise the node's action selects its
        /// flag, and an action outside the four known ones throws.
        /// </summary>
        private bool UpdateNodeVisibility(IMergeNode node, VisibilityFlags visibility)
        {
            var result = false;
            if (node.HasChildren && node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    result |= this.UpdateNodeVisibility(child, visibility);
                }
            }

            if (result)
            {
                node.IsVisible = true;
            }
            else
            {
                switch (node.MergeAction)
                {
                    case MergeAction.None:
                        node.IsVisible = (visibility & VisibilityFlags.None) == VisibilityFlags.None;
                        break;
                    case MergeAction.Change:
                        node.IsVisible = (visibility & VisibilityFlags.Change) == VisibilityFlags.Change;
                        break;
                    case MergeAction.Add:
                        node.IsVisible = (visibility & VisibilityFlags.Add) == VisibilityFlags.Add;
                        break;
                    case MergeAction.Delete:
                        node.IsVisible = (visibility & VisibilityFlags.Delete) == VisibilityFlags.Delete;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return node.IsVisible;
        }

        private readonly IMergeRun mergeRun;

        /// <summary>
        /// All categories except equal items are shown until the user changes the filters.
        /// </summary>
        private bool showAddedItems = true;

        private bool showChangedItems = true;

        private bool showDeletedItems = true;

        private bool showEqualItems;

        /// <summary>
        /// Holds the node list exposed through MergeNodes.
        /// </summary>
        private IList<DeclarationMergeNodeBase> mergeNodes;
    }
}
