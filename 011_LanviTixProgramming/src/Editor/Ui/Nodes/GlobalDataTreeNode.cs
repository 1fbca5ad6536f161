/*
 * Shows a program's position frames as children of one node, which starts out expanded. When there
 * are no position frames, an "<empty>" marker child is shown instead. After ConnectSource, a
 * ProgramObserver reports positions being added or removed, and the node adds or removes the
 * matching child through the owner tree's Dispatcher. Search returns the children whose position
 * frames are in a given selection.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using LanviTix.Programming.Editor.Ui.Controls;
    using LanviTix.Programming.Icons;
    using LanviTix.Programming.Properties;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Programs.Observer;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    internal class GlobalDataTreeNode : TreeNodeViewModel
    {
        private ProgramObserver observer;

        public GlobalDataTreeNode(IProgram program, StatementTree ownerTree)
            : base(program, ownerTree)
        {
            foreach (IPositionFrame positionFrame in program.Positions)
            {
                // Children are created in the program's own position order, so child indexes line
                // up with Program.Positions.
                AddChild(NodeFactory.CreateDataNodeForSource(positionFrame, ownerTree), constructingSubTree: true);
            }

            // Adds the marker only when the program has no positions.
            AddMarkerIfNeeded(constructingSubTree: true);

            IsExpanded = true;
        }

        public IProgram Program
        {
            get { return (IProgram)Source; }
        }

        public override bool CanHaveChildren
        {
            get { return true; }
        }

        public override string Description
        {
            // With a null Program, the null concatenates as empty, so the text starts directly
            // with the space and bracket.
            get { return Program?.GetProgramName() + " (" + Resources.GlobalData + ")"; }

            set { throw new NotSupportedException(); }
        }

        public override string Icon
        {
            get { return IconNames.GlobalDataStatementIcon; }
        }

        public override void ConnectSource()
        {
            base.ConnectSource();

            // The observer exists only between ConnectSource and DisconnectSource, so
            // DisconnectSource must not run before ConnectSource.
            observer = new ProgramObserver(Program);
            observer.PositionChanged += OnPositionChanged;
        }

        public override void DisconnectSource()
        {
            base.DisconnectSource();

            observer.Dispose();
            observer.PositionChanged -= OnPositionChanged;
        }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            if (Owner.IsReadOnly)
            {
                return false;
            }

            return base.CanAcceptData(data, position);
        }

        /// <summary>
        /// Looks only at direct children, matches by the node's Source, and keeps the children's
        /// order. When nothing is selected, it returns an empty list without scanning.
        /// </summary>
        public IList<TreeNodeEx> Search(TreeSelectionManagerSelection selection)
        {
            int selectedPositionCount = selection.SelectedPositionFrames.Count;

            if (selectedPositionCount == 0)
            {
                return new List<TreeNodeEx>(0);
            }

            var result = new List<TreeNodeEx>(selectedPositionCount);

            foreach (var node in Children.OfType<TreeNodeEx>())
            {
                if (node.Source is IPositionFrame positionFrame &&
                    selection.SelectedPositionFrames.Contains(positionFrame))
                {
                    result.Add(node);
                }
            }

            return result;
        }

        /// <summary>
        /// Change types other than Added and Removed are ignored.
        /// </summary>
        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            if (e.ChangeType == PositionChangeType.Added)
            {
                AddPosition(e.PositionFrame);
            }
            else if (e.ChangeType == PositionChangeType.Removed)
            {
                RemovePosition(e.PositionFrame);
            }
        }

        private void AddPosition(IPositionFrame positionFrame)
        {
            // Dispatcher.Invoke runs the update synchronously on the Dispatcher's thread, so the
            // caller waits until the child is inserted.
            Owner.Dispatcher.Invoke(() =>
            {
                // The insert index comes from the program's position list, which assumes the
                // children mirror that list.
                int position = Program.Positions.IndexOf(positionFrame);

                // Check if we need to remove the <empty>-Marker
                TreeNode newNode = NodeFactory.CreateDataNodeForSource(positionFrame, Owner);
                // When the marker was removed and the index is above zero, it is lowered by one.
                // For example, index 1 becomes 0, the first slot of the now-empty child list.
                if (RemoveMarkerIfExists() && (position > 0))
                {
                    position--;
                }

                AddChild(newNode, position);
            });
        }

        private void RemovePosition(IPositionFrame positionFrame)
        {
            Owner.Dispatcher.Invoke(() =>
            {
                // Matches the child by reference to the frame; if no child matches, nothing
                // changes.
                var node = Children.FirstOrDefault(child => child.Source == positionFrame) as TreeNodeViewModel;
                if (node == null)
                {
                    return;
                }

                RemoveChild(node, skipConfirm: false, forced: true);

                // Restores the marker when the removed position was the last child.
                AddMarkerIfNeeded(constructingSubTree: false);
            });
        }

        private void AddMarkerIfNeeded(bool constructingSubTree)
        {
            if (Children.Count == 0)
            {
                AddChild(new MarkerTreeNode(this) { Description = "<empty>" }, constructingSubTree: constructingSubTree);
            }
        }

        /// <summary>
        /// Only the first child is checked, because the marker is only added when the list is
        /// empty. The result tells AddPosition whether to shift its index.
        /// </summary>
        private bool RemoveMarkerIfExists()
        {
            if (Children.FirstOrDefault() is MarkerTreeNode marker)
            {
                RemoveChild(marker, skipConfirm: false, forced: true);
                return true;
            }

            return false;
        }
    }
}
