/*
 * Event data for a selection change in the repository tree. It carries the list of selected node
 * view models plus the node selected last, and both are set only in the constructor.
 */
using System;
using System.Collections.Generic;
using ViewModel = BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    public class RepositoryTreeSelectionChangedEventArgs : EventArgs
    {
        public RepositoryTreeSelectionChangedEventArgs(
            IList<ViewModel.NodeViewModel> selectedItems,
            ViewModel.NodeViewModel lastSelectedNode)
        {
            SelectedItems = selectedItems;
            LastSelectedNode = lastSelectedNode;
        }

        public ViewModel.NodeViewModel LastSelectedNode { get; private set; }

        public IList<ViewModel.NodeViewModel> SelectedItems { get; private set; }
    }
}
