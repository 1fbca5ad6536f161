/*
 * Shows a program manager's directories and programs as a tree in a templated WPF control, and
 * keeps that tree in step with the manager, a selection manager and an interaction handler.
 * Changes to the dependency properties call Update, UpdateInteractionHandler or
 * UpdateSelectionManager, which move event subscriptions from the old object to the new one.
 * OnApplyTemplate fetches the "treeControl" part and reruns these updates, so nothing is displayed
 * until a template is applied. Manager events are marshalled to the UI thread and patch single
 * nodes rather than rebuilding the tree. Selection is synced in both directions, with IsUpdating
 * set during each write so that one side's change is not echoed back.
 */
using LanviTix.Programming.Editor.Ui.Nodes.Explorer;
using LanviTix.Programming.Menu;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore.Programs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Controls {
    /// <summary>
    /// A <see cref="Control"/> for the program explorer.
    /// </summary>
    /// <remarks>
    /// Define the template <see cref="Style"/> with the following qualified keys:
    /// <list type="table">
    /// <listheader>
    /// <term>Key</term>
    /// <term>Value type</term>
    /// <term>Description</term>
    /// </listheader>
    /// <item>
    /// <term><c>Templates:ProgramExplorering:Style</c></term>
    /// <term><see cref="Style"/></term>
    /// <term>Default style of the <see cref="ProgramExplorer"/>.</term>
    /// </item>
    /// </list>
    /// </remarks>
    public partial class ProgramExplorer : Control {
        /// <summary>
        /// Union followed by Distinct yields each invalid file-name or path character once,
        /// computed a single time for the type and shared by all instances.
        /// </summary>
        private static readonly char[] InvalidChars = Path.GetInvalidFileNameChars().Union(Path.GetInvalidPathChars()).Distinct().ToArray();

        /// <summary>
        /// Whether the tree is read only.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ProgramExplorer), new PropertyMetadata(false, (d, e) => ((ProgramExplorer)d).Update()));

        /// <summary>
        /// Whether to show all programs.
        /// </summary>
        public static readonly DependencyProperty ShowAllProgramsProperty = DependencyProperty.Register("ShowAllPrograms", typeof(bool), typeof(ProgramExplorer), new PropertyMetadata(false, (d, e) => ((ProgramExplorer)d).Update()));

        /// <summary>
        /// Interaction for the explorer tree.
        /// </summary>
        public static readonly DependencyProperty InteractionHandlerProperty = DependencyProperty.Register("InteractionHandler", typeof(IProgramExplorerInteractionHandler), typeof(ProgramExplorer), new PropertyMetadata(null, (d, x) => ((ProgramExplorer)d).UpdateInteractionHandler()));

        /// <summary>
        /// The <see cref="ISelectionManager"/> to handle programs and directories selection.
        /// </summary>
        public static readonly DependencyProperty SelectionManagerProperty = DependencyProperty.Register("SelectionManager", typeof(ISelectionManager), typeof(ProgramExplorer), new PropertyMetadata(null, (d, e) => ((ProgramExplorer)d).UpdateSelectionManager()));

        /// <summary>
        /// The <see cref="IProgramManager"/> with the programs and directories to display.
        /// </summary>
        public static readonly DependencyProperty ProgramManagerProperty = DependencyProperty.Register("ProgramManager", typeof(IProgramManager), typeof(ProgramExplorer), new PropertyMetadata(null, (d, e) => ((ProgramExplorer)d).Update()));

        /// <summary>
        /// Registered read-only, so only the private IsUpdating setter can change it through this
        /// key, while the public IsUpdatingProperty still allows bindings to read it.
        /// </summary>
        private static readonly DependencyPropertyKey IsUpdatingPropertyKey = DependencyProperty.RegisterReadOnly("IsUpdating", typeof(bool), typeof(ProgramExplorer), new PropertyMetadata(false));

        /// <summary>
        /// Whether the explorer is currently updating or not.
        /// If it is updating then certain selection changes should be ignored.
        /// </summary>
        public static DependencyProperty IsUpdatingProperty = IsUpdatingPropertyKey.DependencyProperty;

        /// <summary>
        /// Follows the same read-only key pattern; UpdateInteractionHandler sets it to the current
        /// handler's menu items, or to null when there is no handler or menu.
        /// </summary>
        private static readonly DependencyPropertyKey ContextMenuItemsPropertyKey = DependencyProperty.RegisterReadOnly("ContextMenuItems", typeof(IList<MenuItemAction>), typeof(ProgramExplorer), new PropertyMetadata(null));

        /// <summary>
        /// The context menu items.
        /// </summary>
        public static DependencyProperty ContextMenuItemsProperty = ContextMenuItemsPropertyKey.DependencyProperty;

        /// <summary>
        /// Full paths of expanded directories are kept here rather than on the nodes, so expansion
        /// survives a rebuild in Update and a rename in MoveDirectory. The comparer makes "krc:\r1"
        /// match "KRC:\R1". The four seeded paths start out expanded.
        /// </summary>
        private readonly HashSet<string> isExpandedHash = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) {
            "KRC:",
            @"KRC:\R1",
            @"KRC:\R1\Program",
            @"KRC:\R1\Folgen"

        };

        /// <summary>
        /// The handler whose RequestRename and CutOutItemsChanged events are subscribed; it is kept
        /// apart from InteractionHandler so the previous value can be unsubscribed after the
        /// property has already changed.
        /// </summary>
        private IProgramExplorerInteractionHandler currentInteractionHandler;

        /// <summary>
        /// The selection manager currently subscribed for SelectionChanged; it is replaced in
        /// UpdateSelectionManager after the old subscription is removed.
        /// </summary>
        private ISelectionManager currentSelectionManager;

        /// <summary>
        /// Set in Update and cleared by UnregisterCurrentProgramManager, so it holds whichever
        /// manager's six events are currently subscribed.
        /// </summary>
        private IProgramManager currentProgramManager;

        /// <summary>
        /// The "treeControl" template part, which stays null until a template is applied; Update,
        /// MoveDirectory, SetSelectedNodes and Register/UnregisterTree return early while it is
        /// null.
        /// </summary>
        private TreeViewEx tree;

        /// <summary>
        /// Static constructor
        /// </summary>
        static ProgramExplorer() {
            // Makes the control look up its default style by its own type, so a theme style keyed
            // on ProgramExplorer supplies the template that contains "treeControl".
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ProgramExplorer), new FrameworkPropertyMetadata(typeof(ProgramExplorer)));
        }

        /// <summary>
        /// Gets the context menu items.
        /// </summary>
        public IList<MenuItemAction> ContextMenuItems {
            get {
                return (IList<MenuItemAction>)GetValue(ContextMenuItemsProperty);
            }
            private set {
                // The setter must go through the key because the property is registered read-only;
                // a plain SetValue on ContextMenuItemsProperty would throw.
                SetValue(ContextMenuItemsPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the explorer is currently updating or not.
        /// If it is updating then certain selection changes should be ignored.
        /// </summary>
        public bool IsUpdating {
            get {
                return (bool)GetValue(IsUpdatingProperty);
            }
            private set {
                // Writes through the private key; every IsUpdating = true in this class is paired
                // with a reset in a finally block.
                SetValue(IsUpdatingPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the tree is read only.
        /// </summary>
        public bool IsReadOnly {
            get {
                return (bool)GetValue(IsReadOnlyProperty);
            }
            set {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to show all programs.
        /// </summary>
        public bool ShowAllPrograms {
            get {
                return (bool)GetValue(ShowAllProgramsProperty);
            }
            set {
                SetValue(ShowAllProgramsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets interaction for the explorer tree.
        /// </summary>
        public IProgramExplorerInteractionHandler InteractionHandler {
            get {
                return (IProgramExplorerInteractionHandler)GetValue(InteractionHandlerProperty);
            }
            set {
                SetValue(InteractionHandlerProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ISelectionManager"/> to handle programs and directories selection.
        /// </summary>
        public ISelectionManager SelectionManager {
            get {
                return (ISelectionManager)GetValue(SelectionManagerProperty);
            }
            set {
                SetValue(SelectionManagerProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IProgramManager"/> with the programs and directories to display.
        /// </summary>
        public IProgramManager ProgramManager {
            get {
                return (IProgramManager)GetValue(ProgramManagerProperty);
            }
            set {
                SetValue(ProgramManagerProperty, value);
            }
        }

        /// <summary>
        /// Invoked when apply template.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // Detaches from the previous template's tree before looking up the new one, so the old
            // tree no longer raises selection, clipboard or key handling on this control.
            UnregisterTree();
            tree = (TreeViewEx)GetTemplateChild("treeControl");
            RegisterTree();
            // Both are rerun because the property callbacks may have fired while tree was still
            // null, leaving the context menu source unset and the root unbuilt.
            UpdateInteractionHandler();
            Update();
        }

        internal void RefreshContextMenu() {
            // Does nothing when there is no handler or the handler has no context menu.
            currentInteractionHandler?.ContextMenu?.Refresh();
        }

        /// <summary>
        /// Returns a localized error message, or null when the name is acceptable. The checks run
        /// in order: blank, unchanged, sibling clash, invalid characters. An unchanged name is
        /// accepted at once, even if it would fail a later check.
        /// </summary>
        internal string ValidateNewDirectoryName(IManagedDirectory directory, string newName) {
            if (string.IsNullOrWhiteSpace(newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.NameNotSet);
            }

            // The comparison is ordinal and case-sensitive, so renaming "Prog" to "prog" passes
            // this check and goes on to the clash test, which excludes the directory itself.
            if (newName == directory.Name) {
                return null;
            }

            if (IsDirectoryNameAlreadyUsed(directory, newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.DirectoryAlreadyExist, newName);
            }

            if (ContainsInvalidChars(newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.InvalidDirectoryNameChar);
            }

            return null;
        }

        /// <summary>
        /// Uses the same order as the directory validation plus a length check, but the clash test
        /// covers every program reachable from the manager root, not only the programs in the same
        /// directory.
        /// </summary>
        internal string ValidateNewProgramName(IManagedProgram program, string newName) {
            if (string.IsNullOrWhiteSpace(newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.NameNotSet);
            }

            if (newName == program.Name) {
                return null;
            }

            if (IsProgramNameAlreadyUsed(program, newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.ProgramAlreadyExist, newName);
            }

            if (ContainsInvalidChars(newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.InvalidProgramNameChar);
            }

            // The length check is last. For example, a 25-character name that passes every other
            // check gets the DigitOverflow message, while a 24-character name passes.
            if (HasDigitOverflow(newName)) {
                return string.Format(global::LanviTix.Programming.Properties.Resources.DigitOverflow);
            }

            return null;
        }

        internal bool IsExpanded(string fullPath) {
            // The lookup is case-insensitive through the set's comparer.
            return isExpandedHash.Contains(fullPath);
        }

        internal void SetExpanded(string fullPath) {
            // SetExpanded and SetCollapsed tolerate repeated calls; adding a path that is present
            // or removing one that is absent changes nothing.
            if (!isExpandedHash.Contains(fullPath)) {
                isExpandedHash.Add(fullPath);
            }
        }

        internal void SetCollapsed(string fullPath) {
            if (isExpandedHash.Contains(fullPath)) {
                isExpandedHash.Remove(fullPath);
            }
        }

        /// <summary>
        /// Renames the expanded-state keys before moving the directory, so subfolders stay expanded
        /// under their new path. For example, with old "KRC:\R1\A" and new "KRC:\R1\B", the key
        /// "KRC:\R1\A\Sub" becomes "KRC:\R1\B\Sub".
        /// </summary>
        internal void MoveDirectory(DirectoryNode directoryNode, string newPath) {
            if (tree == null) {
                return;
            }

            try {
                // IsUpdating stays true while the move runs, so node changes made by synchronously
                // delivered manager events are not written back to the selection manager.
                IsUpdating = true;

                string oldPath = directoryNode.Directory.FullPath;
                // ToArray snapshots the matching keys first, because removing from and adding to
                // the HashSet while enumerating it would throw.
                foreach (string key in isExpandedHash.Where(k => k.StartsWith(oldPath)).ToArray()) {
                    isExpandedHash.Remove(key);
                    string newKey = newPath + key.Substring(oldPath.Length);
                    isExpandedHash.Add(newKey);
                }

                // Move may throw; the finally block still resets IsUpdating and re-selects, and
                // the exception then propagates to the caller.
                directoryNode.Directory.Move(newPath);
            }
            finally {
                IsUpdating = false;
                // After the move, selection goes to the node at the new path and that node takes
                // focus; if no node exists there, the tree selection is left empty.
                tree.SelectedNodes.Clear();
                DirectoryNode newNode = tree.GetDirectoryNode(newPath);
                if (newNode != null) {
                    newNode.IsSelected = true;
                    tree.FocusNode(newNode);
                }
            }
        }

        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate) {
            // A template swap reruns the full template setup so that the tree subscriptions follow
            // the new "treeControl".
            OnApplyTemplate();
        }

        /// <summary>
        /// Only siblings under the same parent are compared, using current-culture case-insensitive
        /// matching, and the directory itself is skipped so renaming it to its own name never
        /// clashes.
        /// </summary>
        private static bool IsDirectoryNameAlreadyUsed(IManagedDirectory directory, string name) {
            return directory.Parent.Directories
                .Where(d => d != directory)
                .Any(d => name.Equals(d.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        private static bool IsProgramNameAlreadyUsed(IManagedProgram program, string name) {
            // Program names are checked against every program under the manager root, so two
            // directories cannot hold programs with the same name, whatever their case.
            return program.Manager.Root.GetAllPrograms()
                .Where(p => p != program)
                .Any(p => name.Equals(p.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        private void RegisterTree() {
            if (tree == null) {
                return;
            }

            // This must stay the mirror image of UnregisterTree, or a replaced tree would keep
            // calling into this control.
            tree.SelectedNodesChanged += OnTreeSelectedNodesChanged;
            tree.Delete += OnTreeDelete;
            tree.ContextMenuOpening += OnTreeContextMenuOpening;
            tree.NodeDoubleClicked += OnTreeNodeDoubleClicked;
            tree.Copy += OnTreeCopy;
            tree.Cut += OnTreeCut;
            tree.Paste += OnTreePaste;
            tree.KeyDown += OnTreeKeyDown;
        }

        private void UnregisterTree() {
            if (tree == null) {
                return;
            }

            tree.SelectedNodesChanged -= OnTreeSelectedNodesChanged;
            tree.Delete -= OnTreeDelete;
            tree.ContextMenuOpening -= OnTreeContextMenuOpening;
            tree.NodeDoubleClicked -= OnTreeNodeDoubleClicked;
            tree.Copy -= OnTreeCopy;
            tree.Cut -= OnTreeCut;
            tree.Paste -= OnTreePaste;
            tree.KeyDown -= OnTreeKeyDown;

            // Clearing tree here makes a second call a no-op and marks the control as having no
            // tree until RegisterTree runs with a new part.
            tree = null;
        }

        private bool HasDigitOverflow(string newName) {
            // Only the length is checked, not the characters: any name longer than 24 characters
            // counts as an overflow.
            return newName.Length > 24;
        }

        private void OnProgramCreated(object sender, ManagedProgramEventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(() => {
                DirectoryNode node = tree.GetDirectoryNode(e.Program.Parent);
                if (node != null && !e.Program.IsHidden) {
                    node.InsertProgram(e.Program);
                    node.WasCut = false;
                }
            });
        }

        private void OnProgramDeleted(object sender, ManagedProgramEventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(() => {
                // Programs without a node, such as hidden ones or ones outside the displayed root,
                // are ignored.
                ProgramNode node = tree.GetProgramNode(e.Program);
                node?.Parent.Children.Remove(node);
            });
        }

        private void OnProgramMoved(object sender, ManagedProgramMovedEventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(() => {
                // A move is a removal from the old parent plus an insertion under the new parent.
                // If the new parent is not displayed, the program simply vanishes from the tree;
                // the finally block still runs in that case.
                try {
                    IsUpdating = true;

                    // Remove node
                    ProgramNode node = tree.GetProgramNode(e.Program);
                    node?.Parent.Children.Remove(node);

                    // Insert in new parent node
                    DirectoryNode parent = tree.GetDirectoryNode(e.Program.Parent);
                    if (parent == null) {
                        // Do not display the node
                        return;
                    }

                    parent.InsertProgram(e.Program);
                }
                finally {
                    IsUpdating = false;
                    // Runs after IsUpdating is reset and reapplies the selection manager's
                    // selection to the changed nodes.
                    SetSelectedNodes();
                }
            });
        }

        private void OnDirectoryAdded(object sender, ManagedDirectoryEventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(() => { tree.GetDirectoryNode(e.Directory.Parent)?.InsertDirectory(e.Directory); });
        }

        private void OnDirectoryDeleted(object sender, ManagedDirectoryEventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(() => {
                DirectoryNode node = tree.GetDirectoryNode(e.Directory);
                // The second null-conditional covers a node with no parent, such as the root.
                node?.Parent?.Children.Remove(node);
            });
        }

        private void OnIsReadyChanged(object sender, EventArgs e) {
            // Dispatcher on UI thread
            DispatcherInvoke(Update);
        }

        private void OnTreeSelectedNodesChanged(object sender, SelectedNodesChangedEventArgs e) {
            // This is the tree-to-manager direction of selection sync. It is skipped while
            // IsUpdating, so selections the control makes itself are not pushed back.
            if (!IsUpdating) {
                DispatcherInvoke(SetSelectedItems);
            }
        }

        private void OnTreeDelete(object sender, ActionRequestedEventArgs e) {
            // The request is marked handled even when read-only, so in read-only mode the delete
            // is swallowed rather than passed on.
            e.Handled = true;
            if (!IsReadOnly) {
                InteractionHandler?.ExplorerDelete();
            }
        }

        private void OnTreeContextMenuOpening(object sender, ContextMenuEventArgs e) {
            RefreshContextMenu();

            // Marking the event handled stops the menu from opening when there is no handler, no
            // menu, or an empty item list after the refresh.
            if ((currentInteractionHandler?.ContextMenu?.Items.Count ?? 0) == 0) {
                e.Handled = true;
            }
        }

        private void OnTreeNodeDoubleClicked(object sender, NodeMouseButtonEventArgs e) {
            // Double-click and copy are forwarded even when read-only; cut, paste, delete and
            // escape are not.
            e.Handled = true;
            InteractionHandler?.ExplorerDoubleClicked();
        }

        private void OnTreeCopy(object sender, ActionRequestedEventArgs e) {
            e.Handled = true;
            InteractionHandler?.ExplorerCopy();
        }

        private void OnTreeCut(object sender, ActionRequestedEventArgs e) {
            e.Handled = true;
            if (!IsReadOnly) {
                InteractionHandler?.ExplorerCut();
            }
        }

        private void OnTreePaste(object sender, ActionRequestedEventArgs e) {
            e.Handled = true;
            if (!IsReadOnly) {
                InteractionHandler?.ExplorerPaste();
            }
        }

        private void OnTreeKeyDown(object sender, KeyEventArgs e) {
            // Only Escape is handled, and only when editable; all other keys, and Escape when
            // read-only, pass through unhandled.
            if (e.Key == Key.Escape && !IsReadOnly) {
                e.Handled = true;
                InteractionHandler?.ExplorerEscape();
            }
        }

        private void OnSelectionManagerSelectionChanged(object sender, EventArgs e) {
            // This is the manager-to-tree direction of selection sync, again suppressed while the
            // control is writing.
            if (!IsUpdating) {
                DispatcherInvoke(SetSelectedNodes);
            }
        }

        private void OnInteractionHandlerRequestRename(object sender, ProgramExplorerRenameRequestEventArgs e) {
            // IsHandled stays false when read-only, when the object has no node, or when the
            // object is neither a directory nor a program, so the requester can tell the rename
            // did not start.
            if (IsReadOnly) {
                return;
            }

            switch (e.ObjectToRename) {
                case IManagedDirectory directory:
                    if (TryStartRename(directory)) {
                        e.IsHandled = true;
                    }
                    break;

                case IManagedProgram program:
                    if (TryStartRename(program)) {
                        e.IsHandled = true;
                    }
                    break;
            }
        }

        private void OnInteractionHandlerCutOutItemsChanged(object sender, ProgramExplorerCutOutItemsChangedEventArgs e) {
            // Recomputes WasCut on every node from the root down against the handler's current cut
            // lists; nodes that are neither directories nor programs are reset to false.
            DispatcherInvoke(() => {
                if (tree?.Root == null) {
                    return;
                }

                foreach (TreeNodeEx node in tree.Root.DescendantsAndSelf()) {
                    switch (node) {
                        case DirectoryNode directoryNode:
                            directoryNode.WasCut = e.CutOutDirectories.Contains(directoryNode.Directory);
                            break;

                        case ProgramNode programNode:
                            programNode.WasCut = e.CutOutPrograms.Contains(programNode.Program);
                            break;

                        default:
                            node.WasCut = false;
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Clears the selection, selects and focuses the node, then puts it into name editing.
        /// Because IsUpdating is true, the new tree selection is not written to the selection
        /// manager.
        /// </summary>
        private bool TryStartRename(IManagedDirectory directory) {
            DirectoryNode node = tree.GetDirectoryNode(directory);
            if (node == null) {
                return false;
            }

            try {
                IsUpdating = true;

                tree?.SelectedNodes.Clear();
                node.IsSelected = true;
                tree?.FocusNode(node);
                node.IsEditingName = true;

                return true;
            }
            finally {
                IsUpdating = false;
            }
        }

        private bool TryStartRename(IManagedProgram program) {
            // Program counterpart of the directory overload, with the same selection, focus and
            // editing steps.
            ProgramNode node = tree.GetProgramNode(program);
            if (node == null) {
                return false;
            }

            try {
                IsUpdating = true;

                tree?.SelectedNodes.Clear();
                node.IsSelected = true;
                tree?.FocusNode(node);
                node.IsEditingName = true;

                return true;
            }
            finally {
                IsUpdating = false;
            }
        }

        private void UpdateInteractionHandler() {
            // Unsubscribes from the previous handler before replacing it; a null
            // InteractionHandler leaves the control with no subscriptions and no context menu
            // items.
            if (currentInteractionHandler != null) {
                currentInteractionHandler.RequestRename -= OnInteractionHandlerRequestRename;
                currentInteractionHandler.CutOutItemsChanged -= OnInteractionHandlerCutOutItemsChanged;
            }

            currentInteractionHandler = InteractionHandler;
            // The ContextMenuItems property and the tree's own context menu receive the same item
            // list.
            ContextMenuItems = currentInteractionHandler?.ContextMenu?.Items;
            if (tree?.ContextMenu != null) {
                tree.ContextMenu.ItemsSource = currentInteractionHandler?.ContextMenu?.Items;
            }

            if (currentInteractionHandler != null) {
                currentInteractionHandler.RequestRename += OnInteractionHandlerRequestRename;
                currentInteractionHandler.CutOutItemsChanged += OnInteractionHandlerCutOutItemsChanged;
            }
        }

        private void UpdateSelectionManager() {
            // Moves the SelectionChanged subscription from the old manager to the new one.
            if (currentSelectionManager != null) {
                currentSelectionManager.SelectionChanged -= OnSelectionManagerSelectionChanged;
            }

            currentSelectionManager = SelectionManager;

            if (currentSelectionManager != null) {
                currentSelectionManager.SelectionChanged += OnSelectionManagerSelectionChanged;
            }

            // The tree selection is rebuilt from the new manager, or simply cleared when the
            // manager is null.
            SetSelectedNodes();
        }

        private void Update() {
            // Rebuilds the root from scratch. A null manager gives an empty tree with no root row.
            // A ready manager gives a DirectoryNode over GetRootDir, whose root row is shown only
            // when ShowAllPrograms is false. A manager that is not ready gets a LoadingNode until
            // IsReadyChanged triggers a rebuild.
            if (tree == null) {
                return;
            }

            try {
                IsUpdating = true;

                // The old root is captured so it can be disposed, when it implements IDisposable,
                // after the new root is in place.
                TreeNodeEx oldRoot = tree.Root;

                // Subscriptions move to the current ProgramManager value on every rebuild. A
                // manager that is not ready is still subscribed, so its IsReadyChanged can trigger
                // the next Update.
                UnregisterCurrentProgramManager();

                currentProgramManager = ProgramManager;
                if (currentProgramManager == null) {
                    tree.Root = null;
                    tree.ShowRoot = false;
                }
                else if (currentProgramManager.IsReady) {
                    IManagedDirectory rootDir = GetRootDir(currentProgramManager);
                    tree.Root = rootDir != null
                        ? new DirectoryNode(this, rootDir)
                        : null;
                    tree.ShowRoot = !ShowAllPrograms;
                }
                else {
                    tree.Root = new LoadingNode(this);
                    tree.ShowRoot = true;
                }

                RegisterCurrentProgramManager();

                (oldRoot as IDisposable)?.Dispose();
            }
            finally {
                IsUpdating = false;
                // After a rebuild, the selection manager's selection is reapplied to the newly
                // created nodes.
                SetSelectedNodes();
            }
        }

        private void RegisterCurrentProgramManager() {
            if (currentProgramManager == null) {
                return;
            }

            // Must match UnregisterCurrentProgramManager handler for handler, so no manager keeps
            // a subscription after it is replaced.
            currentProgramManager.ProgramCreated += OnProgramCreated;
            currentProgramManager.ProgramDeleted += OnProgramDeleted;
            currentProgramManager.ProgramMoved += OnProgramMoved;
            currentProgramManager.DirectoryAdded += OnDirectoryAdded;
            currentProgramManager.DirectoryDeleted += OnDirectoryDeleted;
            currentProgramManager.IsReadyChanged += OnIsReadyChanged;
        }

        private void UnregisterCurrentProgramManager() {
            if (currentProgramManager == null) {
                return;
            }

            currentProgramManager.ProgramCreated -= OnProgramCreated;
            currentProgramManager.ProgramDeleted -= OnProgramDeleted;
            currentProgramManager.ProgramMoved -= OnProgramMoved;
            currentProgramManager.DirectoryAdded -= OnDirectoryAdded;
            currentProgramManager.DirectoryDeleted -= OnDirectoryDeleted;
            currentProgramManager.IsReadyChanged -= OnIsReadyChanged;

            // Clearing the field makes repeated unregistering a no-op.
            currentProgramManager = null;
        }

        private IManagedDirectory GetRootDir(IProgramManager programManager) {
            // With ShowAllPrograms, the whole manager root is shown.
            if (ShowAllPrograms) {
                return programManager.Root;
            }

            // Otherwise the "Folgen" directory is preferred when it holds any program or
            // subdirectory, with "Program" as the fallback. For example, if "Folgen" exists but is
            // empty, "Program" is returned; if neither exists or Root is null, the result is null
            // and the tree stays empty.
            IManagedDirectory folgenDir = programManager.Root?.GetDirectory(@"KRC:/R1/Folgen");
            IManagedDirectory progDir = programManager.Root?.GetDirectory(@"KRC:/R1/Program");

            if (folgenDir != null) {
                if (folgenDir.Programs.Count > 0 || folgenDir.Directories.Count > 0) {
                    return folgenDir;
                }
            }

            return progDir;
        }

        /// <summary>
        /// Sets the selected nodes to the items of <see cref="currentSelectionManager"/>. 
        /// </summary>
        /// <remarks>
        /// The items in <see cref="TreeViewEx.SelectedNodes"/> have not to be changed if they correspond
        /// with the item in <see cref="currentSelectionManager"/>
        /// </remarks>
        private void SetSelectedNodes() {
            try {
                // IsUpdating is set before the tree check so that the finally block also resets it
                // on the early return.
                IsUpdating = true;

                if (tree == null) {
                    return;
                }

                IList<object> selectedItems = currentSelectionManager?.GetSelectedDirectoriesAndPrograms() ?? Array.Empty<object>();
                // The tree selection is cleared even when the manager selects nothing, so the tree
                // never keeps stale selections.
                tree?.SelectedNodes.Clear();

                if (selectedItems.Count == 0) {
                    return;
                }

                TreeNodeEx[] nodes = tree.GetDirectoryAndProgramNodes(selectedItems).ToArray();
                foreach (TreeNodeEx node in nodes) {
                    node.IsSelected = true;
                }

                // Only a single selected node gets its ancestors expanded and receives focus; a
                // multi-selection leaves expansion and focus unchanged.
                if (nodes.Length != 1) {
                    return;
                }

                // Walks the parent chain up to the root and expands each ancestor so the selected
                // node becomes visible.
                for (TreeNodeEx node = nodes[0].Parent; node != null; node = node.Parent) {
                    node.IsExpanded = true;
                }

                tree?.FocusNode(nodes[0]);
            }
            finally {
                IsUpdating = false;
            }
        }

        private void SetSelectedItems() {
            if (currentSelectionManager == null) {
                return;
            }

            try {
                IsUpdating = true;

                // The manager is cleared first, so an empty tree selection leaves it empty. A
                // single item is passed on its own; several items are passed as a list together
                // with true.
                currentSelectionManager.Clear();

                IList<object> selectedItems = tree.GetSelectedDirectoriesAndPrograms();
                if (selectedItems.Count <= 0) {
                    return;
                }

                if (selectedItems.Count == 1) {
                    currentSelectionManager.SetSelection(selectedItems[0]);
                }
                else {
                    currentSelectionManager.SetSelection(selectedItems, true);
                }
            }
            finally {
                IsUpdating = false;
            }
        }

        /// <summary>
        /// Runs the action on the main dispatcher thread if the current thread does not have access.
        /// </summary>
        /// <param name="action">The action to run.</param>
        private void DispatcherInvoke(Action action) {
            // Runs the action synchronously on the UI thread. From any other thread, it is queued
            // with BeginInvoke and the caller does not wait, so the action may run after the event
            // handler has already returned.
            if (Dispatcher.CheckAccess()) {
                action();
                return;
            }

            Dispatcher.BeginInvoke(action);
        }
    }
}
