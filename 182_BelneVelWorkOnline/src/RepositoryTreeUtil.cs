#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

#endregion

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// The helper methods provided by this class are designed to deal with 
    /// the tree view in the WorkOnline Tool.
    /// </summary>
    public static class RepositoryTreeUtil
    {
        /// <summary>
        /// deletes a list of nodes (recursively deletes all children also)
        /// </summary>
        /// <param name="selectedNodes">selected nodes to be deleted</param>
        /// <param name="toRecycleBin">indicates whether the file/folder should be deleted or move to trash bin</param>
        /// <param name="messageBox">message box used to ask the user for confirmation</param>
        public static void DeleteSelection(IList<NodeViewModel> selectedNodes, bool toRecycleBin, IMessageBox messageBox)
        {
            // A declined confirmation aborts the whole batch, so no node is touched.
            if (!EnsureUserAgreement(selectedNodes, messageBox, toRecycleBin))
                return;

            // Nodes are processed in selection order. An exception from one node stops the rest,
            // and the nodes before it stay deleted.
            foreach (NodeViewModel node in selectedNodes)
            {
                if (toRecycleBin)
                    node.MoveToRecycleBin();
                else
                    node.Delete();
            }
        }

        /// <summary>
        /// Evaluates whether the control key was pressed by the user.
        /// </summary>
        public static bool IsCtrlKeyDown(KeyboardDevice device)
        {
            return device.IsKeyDown(Key.LeftCtrl) || device.IsKeyDown(Key.RightCtrl);
        }

        /// <summary>
        /// Evaluates whether the shift key was pressed by the user.
        /// </summary>
        public static bool IsShiftKeyDown(KeyboardDevice device)
        {
            return device.IsKeyDown(Key.LeftShift) || device.IsKeyDown(Key.RightShift);
        }
        #region methods

        /// <summary>
        /// method that lets the user say yes or no to several file while he or she 
        /// deletes a file. 
        /// </summary>
        /// <param name="selectedNodes">nodes that have been selected by the user</param>
        /// <param name="messageBox">message box used to ask the user</param>
        /// <param name="toRecycleBin">indicates whether the chosen file(s) should be moved to the recycle bin instead of being deleted</param>
        /// <returns>true if deletion is confirmed else false</returns>
        private static bool EnsureUserAgreement(IList<NodeViewModel> selectedNodes, IMessageBox messageBox, bool toRecycleBin)
        {
            // An empty selection or a missing message box counts as consent, so deletion proceeds
            // with no prompt when no message box is passed.
            if (selectedNodes.Count == 0 || messageBox == null)
                return true;

            string pattern;
            // A single node is named in the prompt. Several nodes are reported only by their
            // count.
            if (selectedNodes.Count == 1)
            {
                pattern = toRecycleBin ? Properties.Resources.MoveElementToRecycleBin : Properties.Resources.DeleteElement;
                return messageBox.Show(string.Format(pattern, selectedNodes.First().DisplayName), MessageType.Question);
            }

            pattern = toRecycleBin ? Properties.Resources.MoveElementsToRecycleBin : Properties.Resources.DeleteElements;
            return messageBox.Show(string.Format(pattern, selectedNodes.Count), MessageType.Question);
        }

        #endregion
    }
}
