/*
 * Moves the selection of a TreeList to the next or previous change, in the direction fixed at
 * construction. Both the check and the move are delegated to an IChangeNavigator. CanExecute keeps
 * its last answer per selected node because WPF re-queries it often, and it asks the navigator
 * again only when the selected node differs from the one last checked.
 */
using System;
using BelneVel.Controls.TreeList;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class NavigateToChangeCommand : CommandBase
    {
        private readonly NavigateChangeDirection navigateChangeDirection;
        private readonly IChangeNavigator changeNavigator;
        /// <summary>
        /// Node and result of the last navigator check; together they form a one-entry cache for
        /// CanExecute.
        /// </summary>
        private TreeNode lastSelectedTreeNode;
        private bool lastState;

        public NavigateToChangeCommand(NavigateChangeDirection navigateChangeDirection, IChangeNavigator changeNavigator)
        {
            this.navigateChangeDirection = navigateChangeDirection;
            this.changeNavigator = changeNavigator;
        }

        #region Overrides of CommandBase

        public override bool CanExecute(object parameter)
        {
            var treeList = parameter as TreeList;
            if (treeList == null)
                throw new InvalidOperationException("only TreeList controls are supported for Navigation commands.");

            // With no selection there is nothing to navigate from, and the cache is left as it
            // was.
            if (treeList.SelectedNode == null)
                return false;

            if (treeList.SelectedNode == lastSelectedTreeNode)
                return lastState;

            lastSelectedTreeNode = treeList.SelectedNode;
            lastState = navigateChangeDirection == NavigateChangeDirection.Next ? 
                changeNavigator.CheckForNextChange(treeList.SelectedNode) : 
                changeNavigator.CheckForPreviousChange(treeList.SelectedNode);

            return lastState;
        }

        public override void Execute(object parameter)
        {
            var treeList = parameter as TreeList;
            if (treeList == null)
                throw new InvalidOperationException("only TreeList is supported for Navigation commands.");

            if (navigateChangeDirection == NavigateChangeDirection.Next)
                changeNavigator.NavigateToNext(treeList, treeList.SelectedNode);
            else
                changeNavigator.NavigateToPrevious(treeList, treeList.SelectedNode);

        }

        #endregion
    }
}
