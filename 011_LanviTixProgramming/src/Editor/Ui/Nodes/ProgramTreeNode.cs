/*
 * Acts as the expanded root node of a program, with one child per routine and the main routine
 * first. While connected, it follows the program's RoutineAdded and RoutineRemoving events and
 * adds or removes child nodes on the owning tree's dispatcher. Search walks this node and all of
 * its descendants to collect the nodes whose sources appear in a selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Windows;
using System.Windows.Threading;
using LanviTix.Programming.Editor.Ui.Controls;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class ProgramTreeNode : TreeNodeViewModel
    {
        public ProgramTreeNode(IProgram program, StatementTree ownerTree)
            : base(program, ownerTree)
        {
            IsExpanded = true;

            TreeNodeViewModel mainRoutine = NodeFactory.CreateNodeForSource(program.MainRoutine, ownerTree);
            AddChild(mainRoutine);
            foreach (IRoutine routine in program.Routines)
            {
                TreeNodeViewModel node = NodeFactory.CreateNodeForSource(routine, ownerTree);
                AddChild(node);
            }
        }

        public IProgram Program => (IProgram)Source;

        public override bool CanHaveChildren => true;

        /// <summary>
        /// No data is accepted on the program node, whatever the data or the position.
        /// </summary>
        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return false;
        }

        public override void ConnectSource()
        {
            if (_sourceConnected)
            {
                return;
            }

            base.ConnectSource();
            Program.RoutineAdded += OnRoutineAdded;
            Program.RoutineRemoving += OnRoutineRemoving;
        }

        public override void DisconnectSource()
        {
            if (!_sourceConnected)
            {
                return;
            }

            Program.RoutineAdded -= OnRoutineAdded;
            Program.RoutineRemoving -= OnRoutineRemoving;
            base.DisconnectSource();
        }

        /// <summary>
        /// Returns matching nodes in depth-first pre-order, starting with this node. An empty
        /// selection returns an empty list without walking the tree.
        /// </summary>
        public IList<TreeNodeEx> Search(TreeSelectionManagerSelection selection)
        {
            if ((selection.SelectedStatements.Count == 0) && (selection.SelectedRoutines.Count == 0))
            {
                return new List<TreeNodeEx>(0);
            }

            var result = new List<TreeNodeEx>();

            foreach (TreeNodeEx node in IterateSelfAndChild(this))
            {
                if (MatchesSelection(node, selection))
                {
                    result.Add(node);
                }
            }

            return result;
        }

        private bool MatchesSelection(TreeNodeEx node, TreeSelectionManagerSelection selection)
        {
            // A routine node matches only through SelectedRoutines, and any other node matches
            // when its source is an IStatement listed in SelectedStatements. A node with neither
            // kind of source never matches.
            if (node.Source is IRoutine routine)
            {
                return selection.SelectedRoutines.Contains(routine);
            }

            var statement = node.Source as IStatement;
            return statement != null && selection.SelectedStatements.Contains(statement);
        }

        /// <summary>
        /// Recursive iterator: each node is yielded before its children, and every nesting level
        /// re-yields its descendants, so a node at depth 2 passes through 3 iterators.
        /// </summary>
        private IEnumerable<TreeNodeEx> IterateSelfAndChild(TreeNodeEx node)
        {
            yield return node;
            foreach (TreeNodeEx childNode in node.Children)
            {
                foreach (TreeNodeEx childOfChildNode in IterateSelfAndChild(childNode))
                {
                    yield return childOfChildNode;
                }
            }
        }

        [SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "Event handler")]
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Event handler")]
        private void OnRoutineAdded(object sender, RoutineAddedEventArgs e)
        {
            // Invoke runs the node creation synchronously on the owning tree's dispatcher, so the
            // raising thread waits until the routine's node has been added.
            Owner.Dispatcher.Invoke(new Action(() =>
            {
                TreeNodeViewModel node = NodeFactory.CreateNodeForSource(e.Routine, Owner);
                AddChild(node, null, false);
            }));
        }

        [SuppressMessage("Maintainability", "CA1502:Avoid excessive complexity", Justification = "Event handler")]
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling", Justification = "Event handler")]
        private void OnRoutineRemoving(object sender, RoutineRemovingEventArgs e)
        {
            Owner.Dispatcher.Invoke(new Action(() =>
            {
                // Removes only a RoutineTreeNode child whose Source is the removed routine; if no
                // such child exists, the tree is left unchanged.
                if (Children.FirstOrDefault(child => child.Source == e.Routine) is RoutineTreeNode treeNode)
                {
                    RemoveChild(treeNode, false);
                }
            }));
        }
    }
}
