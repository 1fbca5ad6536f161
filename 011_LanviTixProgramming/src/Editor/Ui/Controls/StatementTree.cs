/*
 * Shows a loaded program as a statement tree, or as a global data tree when the data view is
 * chosen. It keeps the tree's selected nodes and the environment's SelectionManager in step in
 * both directions. LoadProgram and Clear both go through InternalRefresh, which first detaches
 * everything tied to the previous program, context and environment, then attaches the new ones.
 * Selecting a node can jog the robot to the selected position, and hovering a node publishes pick
 * messages to highlight it. The flags SelectionChanging, IsDeleting and SkipNextRobotMove are
 * shared state that stop selection updates from echoing back and block unwanted robot moves. An
 * overlay greys out the tree while the program's synchronization state is out of date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using BelneVel.CoreUtil.Misc;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Editor.Ui.Nodes;
using LanviTix.Programming.Menu;
using LanviTix.Programming.Messages;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using IManagedProgram = LanviTix.ProgrammingCore.Programs.IManagedProgram;
using SynchronizationState = LanviTix.ProgrammingCore.Programs.SynchronizationState;

namespace LanviTix.Programming.Editor.Ui.Controls
{
    public partial class StatementTree : UserControl, ITreeViewModel, IScreen, IHandle<ActionItemExecutingMessage>, IHandle<ActionItemExecutedMessage>
    {
        /// <summary>
        /// Snapshot of the SelectionManager's current selection, used by SearchNodes to find the
        /// matching tree nodes.
        /// </summary>
        private readonly TreeSelectionManagerSelection currentSelectionManagerSelection;
        /// <summary>
        /// Snapshot of the tree's selected nodes, read as SelectedStatements, SelectedFrames and
        /// SelectedScopes by the selection and robot-move logic.
        /// </summary>
        private readonly TreeNodeSelection currentNodeSelection;
        /// <summary>
        /// Runs RefreshSelectionFromTree 100 ms after each tree selection change, so the
        /// SelectionManager update comes after the immediate robot move and render.
        /// </summary>
        private readonly DelayInvoker delayInvoker;

        public StatementTree()
        {
            InitializeComponent();

            delayInvoker = new DelayInvoker(RefreshSelectionFromTree, TimeSpan.FromMilliseconds(100));

            currentSelectionManagerSelection = new TreeSelectionManagerSelection();
            currentNodeSelection = new TreeNodeSelection();

            // The two selection snapshots must exist before this call, because Clear empties them
            // before resetting the view to the no-program state.
            Clear();
        }

        #region IScreen

        public event AsyncEventHandler<ActivationEventArgs> Activated;
        public event EventHandler<DeactivationEventArgs> AttemptingDeactivation;
        public event AsyncEventHandler<DeactivationEventArgs> Deactivated;

        /// <summary>
        /// Caliburn activation, deactivation and closing are not driven through this control, so
        /// these lifecycle members throw NotSupportedException.
        /// </summary>
        System.Threading.Tasks.Task IActivate.ActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Counts as active while keyboard focus is anywhere inside the control.
        /// </summary>
        bool IActivate.IsActive
        {
            get { return IsKeyboardFocusWithin; }
        }

        System.Threading.Tasks.Task IDeactivate.DeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        System.Threading.Tasks.Task IClose.TryCloseAsync(bool? dialogResult)
        {
            throw new NotSupportedException();
        }

        public void CanClose(Action<bool> callback)
        {
            throw new NotSupportedException();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged directly, without checking IsNotifying.
        /// </summary>
        public void NotifyOfPropertyChange(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        void INotifyPropertyChangedEx.Refresh()
        {
            throw new NotSupportedException();
        }

        bool INotifyPropertyChangedEx.IsNotifying { get; set; }
        string IHaveDisplayName.DisplayName { get; set; }

        bool ITreeViewModel.IsXamTreeEx
        {
            get { return false; }
        }

        bool ITreeViewModel.ShowDropIndicators { get; set; }

        int ITreeViewModel.CollapsedNodesCount { get; set; }

        List<ITreeNode> ITreeViewModel.SelectedTreeNodes
        {
            get { throw new NotSupportedException(); }
        }

        void ITreeViewModel.ApplyFilterToTreeNode(string filterText, bool searchProperties)
        {
            throw new NotSupportedException();
        }

        void ITreeViewModel.UpdateTree()
        {
            throw new NotSupportedException();
        }

        void ITreeViewModel.UpdateSelection()
        {
            throw new NotSupportedException();
        }

        void ITreeViewModel.Clear()
        {
            Clear();
        }

        void ITreeViewModel.Collapse()
        {
            throw new NotSupportedException();
        }

        void ITreeViewModel.Expand()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The data and nodes arguments are ignored. Deletion always goes through the current
        /// context's teach delete command, and nothing happens while no context is loaded.
        /// </summary>
        void ITreeViewModel.DeleteData(object data, IEnumerable<ITreeNode> nodes)
        {
            if (ProgramEditorContext == null) return;

            DataTreeBehavior.TeachContextDelete(ProgramEditorContext.Commands.TeachDeleteCommand);
        }

        void ITreeViewModel.PasteData(object data, ITreeNode target, int position)
        {
            if (ProgramEditorContext == null) return;

            DataTreeBehavior.TeachContextDelete(ProgramEditorContext.Commands.TeachPasteCommand);
        }

        object ITreeViewModel.CloneData(IEnumerable<ITreeNode> nodes, bool cut)
        {
            if (ProgramEditorContext == null) return null;

            DataTreeBehavior.TeachContextDelete(ProgramEditorContext.Commands.TeachCopyCommand);

            return null;
        }

        #endregion

        /// <summary>
        /// Program and ProgramEditorContext are replaced together, only in InternalRefresh.
        /// </summary>
        public IManagedProgram Program { get; private set; }
        public IProgramEditorContext ProgramEditorContext { get; private set; }
        /// <summary>
        /// Derived from the context, so it becomes null as soon as the context is replaced.
        /// </summary>
        public IProgramEditorEnvironment Environment => ProgramEditorContext?.Environment;

        public bool DataView { get; private set; }

        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// True only when a simulation control exists and reports Running. IsMoveToEnabled uses it
        /// to block robot moves.
        /// </summary>
        public bool IsSimulationRunning => Environment != null && Environment.SimulationControl != null && Environment.SimulationControl.SimulationState == ProgrammingCore.SimulationState.Running;

        public ContextMenuItems ContextMenuItems { get; private set; }

        public IList<MenuItemAction> ContextMenuActions => ContextMenuItems?.Items;

        /// <summary>
        /// A GlobalDataTreeNode in the data view, a ProgramTreeNode otherwise, and null when no
        /// program is loaded.
        /// </summary>
        public TreeNode CurrentRootNode { get; private set; }

        /// <summary>
        /// Any state other than UpToDate or None counts as out of date. A null program never counts
        /// as out of date.
        /// </summary>
        public bool IsOutOfDate => Program != null
                                   && Program.SynchronizationState != SynchronizationState.UpToDate
                                   && Program.SynchronizationState != SynchronizationState.None;

        public void LoadProgram(IManagedProgram program, IProgramEditorContext programEditorContext, bool dataView)
        {
            // Runs the refresh through the dispatcher so the controls are touched on the UI
            // thread. A null program also drops the context, so no environment subscriptions are
            // made for it.
            Dispatcher.Invoke(() => InternalRefresh(program, program != null ? programEditorContext : null, dataView));
        }

        public void Clear()
        {
            // The snapshots are emptied before the refresh, so no stale nodes survive into the
            // empty tree.
            currentSelectionManagerSelection.Clear();
            currentNodeSelection.Clear();
            Dispatcher.Invoke(() => InternalRefresh(program: null, programEditorContext: null, dataView: false));
        }

        #region TreeExtensions

        /// <summary>
        /// Sorted by descending Priority, and null while no program is loaded.
        /// </summary>
        public List<ITreeExtension> CurrentTreeExtensions { get; private set; }

        internal void RefreshContextMenu()
        {
            ContextMenuItems?.Refresh();
        }

        internal void RequestRender()
        {
            ProgramEditorContext?.Environment?.RenderService?.RequestRender();
        }

        /// <summary>
        /// Lets each extension, highest priority first, add its parts to one TreeExtensionContext
        /// for the node, then returns the contents, descriptions and brush overrides collected. A
        /// program must be loaded here, because the extension list is used without a null check.
        /// </summary>
        internal (IList<IAdditionalNodeContent> Contents, IList<IAdditionalNodeDescription> Descriptions, IList<INodeBrushOverride> Brushes) GetAdditional(TreeNodeViewModel node)
        {
            var context = new TreeExtensionContext(node);

            foreach (var extension in CurrentTreeExtensions)
            {
                extension.AddNode(context);
            }

            return (context.Contents, context.Descriptions, context.BrushOverrides);
        }

        /// <summary>
        /// Unlike GetAdditional, this returns quietly when the extensions were already disposed on
        /// unload.
        /// </summary>
        internal void RemoveAdditional(TreeNodeViewModel node)
        {
            var treeExtensions = CurrentTreeExtensions;
            if (treeExtensions == null) return;
            foreach (var extension in treeExtensions)
            {
                extension.RemoveNode(node);
            }
        }
        #endregion

        /// <summary>
        /// Order matters: the unregister steps read the old Program and the old Environment, which
        /// is derived from ProgramEditorContext. They must run before the new values are assigned,
        /// or subscriptions on the old environment would be left behind.
        /// </summary>
        private void InternalRefresh(IManagedProgram program, IProgramEditorContext programEditorContext, bool dataView)
        {
            CurrentRootNode?.DisconnectSource();

            UnregisterCurrentProgram();
            UnregisterTreeExtensions();
            UnregisterEnvironment();
            // Clears the old environment's selection before the context is switched.
            ClearStatementSelection();

            // Dropping the target makes EnsureTarget build a new one for the new context's robot
            // controller.
            TcpTarget = null;
            CurrentRootNode = null;

            Program = program;
            ProgramEditorContext = programEditorContext;
            DataView = dataView;
            ContextMenuItems = ProgramEditorContext?.Commands?.CreateContextMenu("ProgramStatementTreeContextMenu");
            // With no program the tree is treated as read-only.
            IsReadOnly = Program == null || Program.IsReadOnly;

            RegisterCurrentProgram();
            RegisterTreeExtensions();
            RegisterEnvironment();

            var createProgram = Program?.OriginalProgram;
            if (createProgram == null)
            {
                CurrentRootNode = null;
            }
            else
            {
                CurrentRootNode = dataView
                                      ? new GlobalDataTreeNode(createProgram, this)
                                      : new ProgramTreeNode(createProgram, this);
                CurrentRootNode.ConnectSource();
            }

            mainContextMenu.ItemsSource = ContextMenuActions;
            // The root row and its expander appear only in the data view. In the program view the
            // root's children show as the top level.
            tree.ShowRoot = DataView;
            tree.ShowRootExpander = DataView;
            tree.Root = CurrentRootNode;
            // The root is expanded so that its first level is visible right after loading.
            if (CurrentRootNode != null) CurrentRootNode.IsExpanded = true;

            outOfDateOverlay.Visibility = IsOutOfDate ? Visibility.Visible : Visibility.Collapsed;
            tree.Opacity = IsOutOfDate ? 0.5 : 1;
            // When the program is out of date, the root that was just connected is disconnected
            // again, so the tree stays greyed out and detached until RefreshIsOutOfDate reloads
            // it.
            if (IsOutOfDate) CurrentRootNode?.DisconnectSource();
        }

        /// <summary>
        /// Also sets Program to null, which InternalRefresh then reassigns.
        /// </summary>
        private void UnregisterCurrentProgram()
        {
            if (Program == null) return;
            Program.PropertyChanged -= OnProgramPropertyChanged;
            Program = null;
        }

        /// <summary>
        /// Each extension is disposed before the list is dropped, so nothing keeps extension
        /// resources alive after an unload.
        /// </summary>
        private void UnregisterTreeExtensions()
        {
            if (CurrentTreeExtensions == null) return;
            foreach (var treeExtension in CurrentTreeExtensions)
            {
                treeExtension.Dispose();
            }

            CurrentTreeExtensions.Clear();
            CurrentTreeExtensions = null;
        }

        private void UnregisterEnvironment()
        {
            // This uses the environment of the context that is still current, which is why
            // InternalRefresh calls it before replacing the context.
            if (Environment == null) return;
            Environment.EventAggregator.Unsubscribe(this);
            Environment.SelectionManager.SelectionChanged -= OnSelectionManagerSelectionChanged;
        }

        /// <summary>
        /// Clears the statement, position frame, routine and program selections in the current
        /// environment's SelectionManager.
        /// </summary>
        private void ClearStatementSelection()
        {
            if (ProgramEditorContext == null) return;
            Environment.SelectionManager.Clear<IStatement>();
            Environment.SelectionManager.Clear<IPositionFrame>();
            Environment.SelectionManager.Clear<IRoutine>();
            Environment.SelectionManager.Clear<IProgram>();
        }

        private void RegisterCurrentProgram()
        {
            if (Program == null) return;
            Program.PropertyChanged += OnProgramPropertyChanged;
        }

        /// <summary>
        /// Sorts by descending priority. For example, priorities 1, 5 and 3 give the order 5, 3, 1.
        /// </summary>
        private void RegisterTreeExtensions()
        {
            if (Program == null) return;
            var extensions = GetTreeExtensions(Program)
                .ToList();
            extensions.Sort((a, b) => b.Priority.CompareTo(a.Priority));
            CurrentTreeExtensions = extensions;
        }

        /// <summary>
        /// Lazy iterator that ToList in RegisterTreeExtensions runs once, so each extender creates
        /// its extensions once per load. All extenders share one TreeExtenderContext, and extenders
        /// that return null are skipped.
        /// </summary>
        private IEnumerable<ITreeExtension> GetTreeExtensions(IManagedProgram managedProgram)
        {
            var treeExtenders = Environment?.TreeExtenders;
            if (treeExtenders == null)
                yield break;

            var context = new TreeExtenderContext(managedProgram);
            foreach (var treeExtender in treeExtenders)
            {
                var treeExtensions = treeExtender.CreateTreeExtensions(context);
                if (treeExtensions != null)
                    foreach (var treeExtension in treeExtensions)
                    {
                        yield return treeExtension;
                    }
            }
        }

        private void RegisterEnvironment()
        {
            if (Environment == null) return;
            // Subscribing is what delivers ActionItemExecutingMessage and
            // ActionItemExecutedMessage to the Handle methods below.
            Environment.EventAggregator.Subscribe(this);
            Environment.SelectionManager.SelectionChanged += OnSelectionManagerSelectionChanged;
        }

        private void RefreshIsOutOfDate()
        {
            // Example: the state goes from out of date to up to date. wasOutOfDate is true and
            // isOutOfDate is false, so the tree is rebuilt through LoadProgram. The opposite
            // change only disconnects the source.
            var isOutOfDate = IsOutOfDate;
            var wasOutOfDate = outOfDateOverlay.Visibility == Visibility.Visible;
            outOfDateOverlay.Visibility = isOutOfDate ? Visibility.Visible : Visibility.Collapsed;
            tree.Opacity = isOutOfDate ? 0.5 : 1;

            // The previous state is taken from the overlay before it is updated. A reload via
            // LoadProgram only happens when the state has changed; otherwise the overlay and
            // opacity update is all that is done.
            if (wasOutOfDate == isOutOfDate) return;

            if (isOutOfDate)
            {
                CurrentRootNode?.DisconnectSource();
            }
            else
            {
                // Rebuilds the tree with the same program, context and view, which reconnects the
                // root.
                LoadProgram(Program, ProgramEditorContext, DataView);
            }
        }

        private void OnProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only synchronization changes matter here. They are passed to the dispatcher because
            // RefreshIsOutOfDate changes controls.
            if (e.PropertyName == "SynchronizationState")
            {
                Dispatcher.Invoke(RefreshIsOutOfDate);
            }
        }

        private void OnTreeSelectedNodesChanged(object sender, SelectedNodesChangedEventArgs e)
        {
            // Ignored while this control sets the tree selection itself, while a delete runs, with
            // no root, or while a node collapses.
            if (!IsTreeSelectedNodesUpdateRequired())
                return;

            UpdateFromSelectedTreeNodesDelayed();
        }

        /// <summary>
        /// Clicking a node that is already selected tries the robot move again.
        /// </summary>
        private void OnNodeReselect(object sender, NodeEventArgs e)
        {
            MoveRobotToSelection();
            RequestRender();
        }

        private void OnSelectionManagerSelectionChanged(object sender, EventArgs e)
        {
            UpdateSelectedNodesFromSelectionManager();
        }

        private void OnTreeNodeMouseEntered(object sender, NodeMouseEventArgs e)
        {
            var item = (e.Node as TreeNode)?.Source;

            // A position statement gets a hover highlight only if it is valid and has at least one
            // position. Any other item clears the highlight.
            if (item is IPositionStatement { IsValid: true, Positions: { Count: > 0 } } statement)
            {
                SetHoverFocus(statement);
            }
            else if (item is ISchemaPositionFrame { IsValid: true } mergeFrame)
            {
                SetHoverFocus(mergeFrame);
            }
            else if (item is IPositionFrame { IsValid: true } frame)
            {
                SetHoverFocus(frame);
            }
            else
            {
                ClearHoverFocus();
            }
        }

        private void OnTreeNodeMouseLeft(object sender, NodeMouseEventArgs e)
        {
            ClearHoverFocus();
        }

        private void OnTreeDelete(object sender, ActionRequestedEventArgs e)
        {
            if (ProgramEditorContext != null)
                DataTreeBehavior.TeachContextDelete(ProgramEditorContext.Commands.TeachDeleteCommand);

            // Always marked handled, so the tree's own delete never runs, even when no context is
            // loaded.
            e.Handled = true;
        }

        private void OnTreePaste(object sender, ActionRequestedEventArgs e)
        {
            // Paste is stopped only when a teach paste command exists and PasteCommand cannot run.
            // Otherwise the tree's default paste goes ahead.
            if (ProgramEditorContext?.Commands.TeachPasteCommand != null && !ProgramEditorContext.Commands.PasteCommand.CanExecute)
                e.Handled = true;
        }

        private void OnTreeCopy(object sender, ActionRequestedEventArgs e)
        {
            if (ProgramEditorContext != null)
            {
                DataTreeBehavior.TeachContextCopy(false, ProgramEditorContext.Commands.TeachCopyCommand);
                // Tells clipboard listeners about the copy made from this tree, for example to
                // refresh paste availability.
                ClipboardHelper.Self.RaiseClipboardChanged(tree);
            }

            e.Handled = true;
        }

        private void OnTreeMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking moves focus to the tree before the context menu opens.
            tree.Focus();
        }

        private void OnTreeContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Refreshed first, so the item count checked below matches the current selection.
            RefreshContextMenu();

            // The menu is suppressed when it has no items or the program is read-only. A null menu
            // is not suppressed by the count test.
            if (ContextMenuItems != null && ContextMenuItems.Items.Count == 0)
            {
                e.Handled = true;
            }

            if (Program != null && Program.IsReadOnly)
            {
                e.Handled = true;
            }
        }

        private void OnTreeCut(object sender, ActionRequestedEventArgs e)
        {
            if (ProgramEditorContext != null)
            {
                // Same as copy, but the first argument marks the operation as a cut.
                DataTreeBehavior.TeachContextCopy(true, ProgramEditorContext.Commands.TeachCopyCommand);
                ClipboardHelper.Self.RaiseClipboardChanged(tree);
            }

            e.Handled = true;
        }

        private void OnTreePreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Clears the flag on any button release, so the skip covers only the press that set
            // it.
            SkipNextRobotMove = false;
        }

        private void OnTreePreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A right or middle press marks the coming selection change as one that must not jog
            // the robot. For example, right-clicking a node to open its menu.
            SkipNextRobotMove = e.RightButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed;
        }

        /// <summary>
        /// Each time the tree gets keyboard focus, the five teach commands are tagged with this
        /// control. Commands that are null are skipped.
        /// </summary>
        private void OnTreeGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var commands = ProgramEditorContext?.Commands;
            if (commands == null)
            {
                return;
            }

            if (commands.TeachCopyCommand != null)
            {
                commands.TeachCopyCommand.Tag = this;
            }

            if (commands.TeachPasteCommand != null)
            {
                commands.TeachPasteCommand.Tag = this;
            }

            if (commands.TeachDeleteCommand != null)
            {
                commands.TeachDeleteCommand.Tag = this;
            }

            if (commands.TeachSplitCommand != null)
            {
                commands.TeachSplitCommand.Tag = this;
            }

            if (commands.TeachNewPathCommand != null)
            {
                commands.TeachNewPathCommand.Tag = this;
            }
        }

        private void UpdateSelectedNodesFromSelectionManager()
        {
            // Returns early while the tree itself is pushing selection, so updates do not loop
            // between the two directions.
            if (!IsTreeSelectedNodesUpdateRequired()) return;

            try
            {
                // Set so the tree's SelectedNodesChanged raised by the assignment below is
                // ignored. The finally block resets it even if an exception is thrown.
                SelectionChanging = true;

                // Environment is used without a null check. That holds because this runs only from
                // the SelectionChanged handler, which is attached only when an environment exists.
                currentSelectionManagerSelection.Update(Environment.SelectionManager);
                var newSelectedNodes = SearchNodes(currentSelectionManagerSelection);

                // The last item must be focused, otherwise it's for some reason hard to select using the keyboard.
                tree.FocusNode(newSelectedNodes.LastOrDefault());
                tree.SelectedNodes = newSelectedNodes;
                // The snapshot is read back from the tree, so it holds what the tree actually
                // accepted.
                currentNodeSelection.Update(tree.SelectedNodes);
            }
            finally
            {
                SelectionChanging = false;
            }
        }

        /// <summary>
        /// Delegates the search to whichever root type is loaded, and returns an empty list with no
        /// root.
        /// </summary>
        private IList<TreeNodeEx> SearchNodes(TreeSelectionManagerSelection selection)
        {
            if (CurrentRootNode is GlobalDataTreeNode dataNode)
            {
                return dataNode.Search(selection);
            }

            if (CurrentRootNode is ProgramTreeNode programNode)
            {
                return programNode.Search(selection);
            }

            return new List<TreeNodeEx>(0);
        }

        /// <summary>
        /// The robot move and render happen at once, while the SelectionManager update waits for
        /// the delayed call. The move result is stored for RefreshSelectionFromTree.
        /// </summary>
        private void UpdateFromSelectedTreeNodesDelayed()
        {
            currentNodeSelection.Update(tree.SelectedNodes);
            LastSelectionRobotMoved = MoveRobotToSelection();
            RequestRender();

            delayInvoker.CallActionDelayed();
        }

        private void RefreshSelectionFromTree()
        {
            try
            {
                SelectionChanging = true;
                // SuppressPositionJog(true) is published while the selection is pushed, and the
                // finally block always publishes the matching false.
                Environment?.EventAggregator.Publish(new SuppressPositionJog(true));

                UpdateSelectionManagerFromTreeSelection();
                // If statements are selected but the robot did not move, manipulation switches to
                // Translate mode.
                if (currentNodeSelection.SelectedStatements.Count != 0 && !LastSelectionRobotMoved)
                {
                    Environment?.EventAggregator.Publish(new ManipulationModeChangedMessage(ManipulationMode.Translate));
                }
            }
            finally
            {
                SelectionChanging = false;
                Environment?.EventAggregator.Publish(new SuppressPositionJog(false));
            }

            RequestRender();
        }

        private bool IsTreeSelectedNodesUpdateRequired()
        {
            return !SelectionChanging && !IsDeleting && CurrentRootNode != null && !tree.IsNodeCollapsing;
        }

        /// <summary>
        /// Priority is statements, then frames, then scopes. Each branch clears without rendering
        /// before setting the new selection, and an empty tree selection falls through to a full
        /// clear.
        /// </summary>
        private void UpdateSelectionManagerFromTreeSelection()
        {
            var selectionManger = Environment?.SelectionManager;
            if (selectionManger == null) return;

            if (currentNodeSelection.SelectedStatements.Count > 0)
            {
                selectionManger.Clear(false, updateRender: false);
                selectionManger.SetSelection(currentNodeSelection.SelectedStatements, false);

                // A single position statement with more than one position also selects its last
                // position. For example, with three positions the third one is added.
                if (currentNodeSelection.SelectedStatements.Count == 1 && currentNodeSelection.SelectedStatements[0] is ILanviTixPositionStatement statement && statement.Positions.Count > 1)
                {
                    selectionManger.SetSelection(statement.Positions.Last(), false);
                }
            }
            else if (currentNodeSelection.SelectedFrames.Count > 0)
            {
                // With Shift held, the start and end are taken from the schema frames of the first
                // frame's statement. Start has the smallest first combined position and end the
                // largest. For example, values 4, 2 and 7 give start 2 and end 7. Frames of other
                // statements are ignored.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && currentNodeSelection.SelectedFrames.Any(item => item is ISchemaPositionFrame))
                {
                    ISchemaPositionFrame start = null;
                    ISchemaPositionFrame end  = null;
                    IPathStatement pathStatement = null;
                    foreach (var item in currentNodeSelection.SelectedFrames.OfType<ISchemaPositionFrame>())
                    {
                        if (start == null)
                        {
                            start = item;
                            end = item;
                            pathStatement = (IPathStatement)item.Statement;
                        }
                        else if (start.Statement == item.Statement)
                        {
                            if (item.GetCombinedPositions()[0] < start.GetCombinedPositions()[0])
                            {
                                start = item;
                            }

                            if (item.GetCombinedPositions()[0] > end.GetCombinedPositions()[0])
                            {
                                end = item;
                            }
                        }
                    }
                    // Leaves the selection unchanged when the first frame has no statement.
                    if (pathStatement is null)
                    {
                        return;
                    }

                    // The path statement extends the selection from end to start, and the
                    // resulting frames replace the whole selection.
                    var mergeFrames = pathStatement
                        .ExtendSelection(end, [start], false, true)
                        .ToList();

                    selectionManger.Clear(false, updateRender: false);
                    selectionManger.SetSelection(mergeFrames.ToArray(), false);
                    return;
                }
                selectionManger.Clear(false, updateRender: false);
                selectionManger.SetSelection(currentNodeSelection.SelectedFrames, false);                
            }
            else if (currentNodeSelection.SelectedScopes.Count > 0)
            {
                selectionManger.Clear(false, updateRender: false);
                selectionManger.SetSelection(currentNodeSelection.SelectedScopes, false);
            }
            else
            {
                // Always clear the selection from robot and other visuals that may have been selected
                selectionManger.Clear();
            }
        }

        /// <summary>
        /// Returns true only when a move was requested. The checks run in this order: moves
        /// enabled, a target object exists, joint manipulation mode is active, and the jog setting
        /// allows it.
        /// </summary>
        private bool MoveRobotToSelection()
        {
            if (!IsMoveToEnabled())
            {
                return false;
            }

            var moveRobotTo = GetObjectToMoveTo();
            if (moveRobotTo == null)
            {
                return false;
            }

            if (Environment.ManipulateViewModel.ActiveManipulationMode != ManipulationMode.JointManipulation)
            {
                return false;
            }

            if (!IsJogAllowed(moveRobotTo, false))
            {
                return false;
            }

            EnsureTarget()?.MoveToItem(moveRobotTo);
            ClearHoverFocus();

            return true;
        }

        /// <summary>
        /// Creates the TCP target lazily for the active component's robot controller and reuses it
        /// until InternalRefresh resets it. Returns null when there is no controller.
        /// </summary>
        private IRobotTcpManipulationTarget? EnsureTarget()
        {
            if (TcpTarget is not null)
            {
                return TcpTarget;
            }

            var controller = ProgramEditorContext?.ActiveComponent?.GetRobotController();
            if (controller is null)
            {
                return null;
            }

            TcpTarget ??= Environment.JoggingService.CreateRobotManipulationTarget(controller);
            return TcpTarget;
        }

        private bool IsMoveToEnabled()
        {
            if (IsSimulationRunning || Environment == null) return false;

            // A pending skip or a held Alt key blocks the move. The skip flag is cleared here, so
            // only one move is skipped.
            if (SkipNextRobotMove || (Keyboard.Modifiers & ModifierKeys.Alt) != 0)
            {
                SkipNextRobotMove = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// One statement wins over frames, but is returned only if it is a position statement. With
        /// no statements, a single frame is used. More than one of either gives null, and so does
        /// one statement together with two frames.
        /// </summary>
        private object GetObjectToMoveTo()
        {
            if (currentNodeSelection.SelectedStatements.Count > 1)
            {
                return null;
            }

            if (currentNodeSelection.SelectedStatements.Count == 1)
            {
                return currentNodeSelection.SelectedStatements.OfType<IPositionStatement>().FirstOrDefault();
            }

            if (currentNodeSelection.SelectedFrames.Count > 1)
            {
                return null;
            }

            if (currentNodeSelection.SelectedFrames.Count == 1)
            {
                return currentNodeSelection.SelectedFrames.FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Path statements use the path-specific jog settings. Every call here passes doubleClick
        /// as false.
        /// </summary>
        private bool IsJogAllowed(object moveRobotTo, bool doubleClick)
        {
            if (Environment == null) return false;

            if (!doubleClick)
            {
                if (moveRobotTo is IPathStatement) return Environment.JogSettings.JogOnStatementTreeClickInJogPath;
                return Environment.JogSettings.JogOnStatementTreeClickInJog;
            }

            if (moveRobotTo is IPathStatement) return Environment.JogSettings.JogOnStatementTreeDoubleClickPath;
            return Environment.JogSettings.JogOnStatementTreeDoubleClick;
        }

        private void SetHoverFocus(IPropertyContainer pickContainer)
        {
            var eventAggregator = Environment?.EventAggregator;
            if (eventAggregator == null) return;

            // An unchanged hover target is not published again.
            if (HelperViewport.FocusedPosition == pickContainer)
                return;

            HelperViewport.FocusedPosition = pickContainer;
            // The pick is published as a position over the scene view, so the scene can highlight
            // the hovered item.
            var pickResult = new PickResult(SelectionTypes.Position, null, null, pickContainer);
            eventAggregator.Publish(new PickMessage(pickResult, overSceneView: true));
        }

        private void ClearHoverFocus()
        {
            var eventAggregator = Environment?.EventAggregator;
            if (eventAggregator == null) return;

            // An empty PickMessage is published only if something was highlighted.
            if (HelperViewport.FocusedPosition == null)
                return;

            HelperViewport.FocusedPosition = null;
            eventAggregator.Publish(new PickMessage());
        }

        public void Handle(ActionItemExecutedMessage message)
        {
            // Tree selection changes were ignored while the delete ran, so the selection is pushed
            // once the delete has finished.
            if ("TeachContextDelete".Equals(message.ActionItem?.Id))
            {
                IsDeleting = false;

                if (IsTreeSelectedNodesUpdateRequired())
                {
                    UpdateFromSelectedTreeNodesDelayed();
                }
            }
        }

        public void Handle(ActionItemExecutingMessage message)
        {
            // Marks the delete as running, so selection changes during it are ignored by
            // IsTreeSelectedNodesUpdateRequired.
            if ("TeachContextDelete".Equals(message.ActionItem?.Id))
            {
                IsDeleting = true;
            }
        }

        /// <summary>
        /// True while this control writes to either the tree or the SelectionManager. It keeps each
        /// direction of sync from triggering the other.
        /// </summary>
        public bool SelectionChanging { get; private set; }
        public bool SkipNextRobotMove { get; private set; }
        public bool IsDeleting { get; private set; }

        public IRobotTcpManipulationTarget TcpTarget { get; private set; }

        /// <summary>
        /// Set by UpdateFromSelectedTreeNodesDelayed and read by RefreshSelectionFromTree to decide
        /// on the Translate mode switch.
        /// </summary>
        private bool LastSelectionRobotMoved { get; set; }
    }
}
