/*
 * A tree node for a statement scope whose children mirror the scope's statements. When the scope
 * is empty, it shows a single "<empty>" marker child. It checks drag-and-drop requests, then
 * applies a drop by moving the statement in the model before it re-parents the UI node. Model
 * events for added, removed and moved statements are applied to the children on the owner's
 * dispatcher. The expanded state is kept per scope pointer in a static cache, so a rebuilt node
 * reopens the way the user left it. After DisconnectSource, Scope is null, and the methods that
 * use it return early.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class ScopeTreeNode : TreeNodeViewModel
    {
        #region Constructor

        public ScopeTreeNode(IStatementScope scope, bool defaultIsExpandedState, StatementTree ownerTree)
            : base(scope, ownerTree)
        {
            Scope = scope;

            // A cached state for this scope pointer overrides defaultIsExpandedState.
            if (!IsExpandedCache.TryGetValue(scope.ScopePtr, out var isExpanded))
            {
                isExpanded = defaultIsExpandedState;
            }

            IsExpanded = isExpanded;

            // One child node is built for each statement, in model order, so each child index
            // matches its statement index.
            foreach (IStatement statement in scope.Statements)
            {
                var childNode = NodeFactory.CreateNodeForSource(statement, ownerTree);
                AddChild(childNode, constructingSubTree: true);
            }

            // This runs last, so the marker appears only when the loop added no children.
            AddMarkerIfNeeded(constructingSubTree: true);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// The cache is static and shared by all scope nodes. It outlives any single tree node and
        /// is keyed by the native scope pointer.
        /// </summary>
        internal static Dictionary<System.IntPtr, bool> IsExpandedCache { get; } = new System.Collections.Generic.Dictionary<nint, bool>();

        public IStatementScope Scope { get; private set; }

        public override bool CanHaveChildren => true;

        public override bool CanAcceptData(System.Windows.IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        /// <summary>
        /// Checks whether the dragged node may be dropped into this scope.
        /// </summary>
        /// <param name="dragData">this data comes from the source</param>
        public override bool AcceptDrop(ITreeNode dragData, int position)
        {
            // No structural edits are accepted while a simulation runs.
            if (Owner.IsSimulationRunning)
            {
                return false;
            }

            if (dragData.Source is ILanviTixCaseScopeStatement)
            {
                //  Case scopes can not be moved
                return false;
            }

            if (dragData.Source is not IStatement dragStatement)
            {
                return false;
            }

            // If this is a break or continue statement, only accept it, if its added inside a loop
            if ((dragStatement is IBreakStatement or IContinueStatement) && !Scope.IsScopeInsideLoop())
            {
                return false;
            }

            // A path scope accepts only elements that belong to this same path.
            var pathScope = Source as ILanviTixPathStatement;

            if (pathScope != null)
            {
                return IsStatementInPath(pathScope, dragStatement);
            }

            // Outside a path scope, elements belonging to any path are refused; all other
            // statements are accepted.
            return !IsStatementPathElement(dragStatement);
        }

        /// <summary>
        /// The statement is moved to the end of the model scope. Then the UI node is detached from
        /// its old parent, which gets a marker if it became empty, and appended here after this
        /// scope's marker is removed.
        /// </summary>
        public override void DropNode(ITreeNode dragSource)
        {
            if (dragSource.Source is not IStatement dragStatement)
            {
                return;
            }

            // Insert dragged statement at end of my children.
            // The dragged node has already been inserted _somewhere_, but we must move it to
            // the right location in the underlying model.
            MoveStatement(dragStatement, Scope.Statements.Count);

            // This assumes the dragged node's parent is a scope node; any other parent throws
            // InvalidCastException.
            var sourceParent = (ScopeTreeNode)dragSource.Parent;
            var targetParent = this;
            var treeNodeOfDragSource = dragSource as TreeNode;

            sourceParent.RemoveChild(treeNodeOfDragSource, false, false);
            sourceParent.AddMarkerIfNeeded();
            targetParent.RemoveMarkerIfExists();
            targetParent.AddChild(treeNodeOfDragSource);

            // The layout is marked as modified after the drop.
            Application.SetLayoutModified();
        }

        public override void DropNode(ITreeNode dragSource, int index, ITreeNode dropTarget, DropType dropType)
        {
            if (dragSource.Source is not IStatement dragStatement || !dragStatement.IsValid)
            {
                return;
            }

            // The model holds no marker, so an index counted past the marker is reduced by one.
            var modelIndex = Children.FirstOrDefault() is MarkerTreeNode && index > 0 ? index - 1 : index;
            // Example: this scope is empty and shows only its marker at index 0, and the drop is
            // at index 1. The model index becomes 0, so the statement becomes the first one in the
            // model.
            MoveStatement(dragStatement, modelIndex);

            var sourceParent = (ScopeTreeNode)dragSource.Parent;
            var targetParent = this;
            var treeNodeOfDragSource = dragSource as TreeNode;

            sourceParent.RemoveChild(treeNodeOfDragSource, false, false);
            sourceParent.AddMarkerIfNeeded();

            // The same marker offset is removed from the UI index. In the example, index 1 becomes
            // 0 once the marker is gone.
            if (targetParent.RemoveMarkerIfExists() && index > 0)
            {
                index--;
            }

            targetParent.AddChild(treeNodeOfDragSource, index);

            Application.SetLayoutModified();
        }

        /// <summary>
        /// Looks up the child by reference equality on Source and returns null when no child wraps
        /// the statement.
        /// </summary>
        public TreeNodeViewModel GetChild(IStatement statement)
        {
            foreach (var child in Children)
            {
                if (child.Source == statement)
                {
                    return child as TreeNodeViewModel;
                }
            }

            return null;
        }

        public override void ConnectSource()
        {
            // Returns early when already connected, so the handlers are never attached twice.
            if (_sourceConnected)
            {
                return;
            }

            base.ConnectSource();

            Scope.StatementAdded += StatementAdded;
            Scope.StatementRemoved += StatementRemoved;
            Scope.StatementMoved += StatementMoved;
        }

        public override void DisconnectSource()
        {
            if (!_sourceConnected)
            {
                return;
            }

            Scope.StatementAdded -= StatementAdded;
            Scope.StatementRemoved -= StatementRemoved;
            Scope.StatementMoved -= StatementMoved;
            // Scope is cleared after unhooking. AddMarkerIfNeeded, OnExpanded and OnCollapsed
            // check for null before they use it.
            Scope = null;

            base.DisconnectSource();
        }

        public override void OnExpanded()
        {
            base.OnExpanded();

            if (Scope != null)
            {
                // The cache records the state, so a later node built for the same scope starts
                // expanded.
                IsExpandedCache[Scope.ScopePtr] = true;
            }
        }

        public override void OnCollapsed()
        {
            base.OnCollapsed();

            if (Scope != null)
            {
                IsExpandedCache[Scope.ScopePtr] = false;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private static bool IsStatementPathElement(IStatement statement)
        {
            // A statement counts as a path element only if it implements ILanviTixPathElement and
            // has a non-null ParentPath.
            return statement is ILanviTixPathElement pathElement && pathElement.ParentPath is not null;
        }

        /// <summary>
        /// Membership uses reference identity with the given path statement.
        /// </summary>
        private static bool IsStatementInPath(ILanviTixPathStatement pathScope, IStatement statement)
        {
            return statement is ILanviTixPathElement pathElement && ReferenceEquals(pathElement.ParentPath, pathScope);
        }

        private void MoveStatement(IStatement statement, int index)
        {
            var positionStatement = statement as IPositionStatement;
            // The positions are copied to a list before the move, so they are still available if
            // the move clears them.
            var positions = positionStatement?.Positions?.ToList();

            Scope.MoveStatement(statement, index);

            // If the statement had positions (for example 3) and has 0 after the move, all 3 are
            // added back through AddPositionFromProgram. An empty list, or positions that survive
            // the move, leads to no re-adding.
            if (positionStatement != null && (positions != null && positionStatement.Positions.Count == 0))
            {
                foreach (var position in positions)
                {
                    positionStatement.AddPositionFromProgram(position);
                }
            }
        }

        private void StatementAdded(object sender, StatementAddedEventArgs e)
        {
            // The model index is read on the calling thread, before the UI work is dispatched.
            var index = e.Statement.ParentScope.Statements.IndexOf(e.Statement);

            // Invoke runs the UI change on the owner's dispatcher and waits for it to finish.
            Owner.Dispatcher.Invoke(() =>
            {
                // A statement that already has a child node is skipped, so the same statement
                // never appears twice in this scope.
                if (GetChild(e.Statement) != null)
                {
                    return;
                }

                var node = NodeFactory.CreateNodeForSource(e.Statement, Owner);

                // If the marker held slot 0, the insertion index is reduced by one to match the
                // children without it.
                if (RemoveMarkerIfExists() && index > 0)
                {
                    index--;
                }

                AddChild(node, index);
            });
        }

        private void StatementRemoved(object sender, StatementRemovedEventArgs e)
        {
            // The lookup runs on the calling thread. If no matching view-model child is found,
            // nothing is done.
            var child = Children.FirstOrDefault(child => child.Source == e.Statement);
            if (child is not TreeNodeViewModel node)
            {
                return;
            }

            Owner.Dispatcher.Invoke(() =>
            {
                RemoveChild(node, false);
                AddMarkerIfNeeded();
            });
        }

        private void StatementMoved(object sender, StatementMovedEventArgs e)
        {
            Owner.Dispatcher.Invoke(() =>
            {
                // Only a reorder within this same scope is applied. The child must exist, both
                // indices must be found and differ, the event must report a real change, and both
                // the old scope and the current parent scope must be this scope.
                var child = Children.FirstOrDefault(child => child.Source == e.Statement) as TreeNodeViewModel;
                var parent = Source as IStatementScope;

                var currentUiIndex = FindChild(child);
                var targetIndex = parent?.Statements.IndexOf(e.Statement) ?? -1;

                // The order of the statements Changed, move the statement if inside this scope
                if (child is not null && parent is not null && currentUiIndex != -1 && targetIndex != -1 &&
                    currentUiIndex != targetIndex && e.OldIndex != e.NewIndex && ReferenceEquals(e.OldScope, parent) &&
                    ReferenceEquals(e.Statement.ParentScope, parent))
                {
                    MoveChild(currentUiIndex, targetIndex);
                }
            });
        }

        /// <summary>
        /// The marker is added only while the model scope has no statements. Nothing is done once
        /// Scope has been cleared.
        /// </summary>
        private void AddMarkerIfNeeded(bool constructingSubTree = false)
        {
            if (Scope is null)
            {
                return;
            }

            if (Scope.Statements.Count == 0)
            {
                var markerNode = new MarkerTreeNode(this) {Description = "<empty>"};
                // During construction the flag is passed on to AddChild, as it is for the
                // statement children.
                AddChild(markerNode, constructingSubTree: constructingSubTree);
            }
        }

        private bool RemoveMarkerIfExists()
        {
            // Only the first child is checked, because the marker is only ever added to an
            // otherwise empty scope.
            if (Children.FirstOrDefault() is MarkerTreeNode marker)
            {
                RemoveChild(marker, false);
                // After removing the marker, TeachContext.SetActiveStatement is called with -1 for
                // this scope. The method returns true so that callers reduce their UI index.
                TeachContext.SetActiveStatement(Scope, -1);
                return true;
            }

            return false;
        }

        #endregion Private Methods
    }
}
