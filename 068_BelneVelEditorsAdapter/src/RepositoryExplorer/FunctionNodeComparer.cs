/*
 * Orders function nodes by FunctionIndex. It places a node at the index of its function within the
 * list of its source file's functions.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public class FunctionNodeComparer : INodeViewModelComparer
    {
        public int Compare(NodeViewModel x, NodeViewModel y)
        {
            var firstNode = x as FunctionViewModel;
            var secondNode = y as FunctionViewModel;

            // Returns 1 whichever argument fails the check, so such pairs are never reported as
            // equal or as less.
            if (firstNode == null || secondNode == null || firstNode.Function == null || secondNode.Function == null)
            {
                return 1;
            }

            return firstNode.FunctionIndex.CompareTo(secondNode.FunctionIndex);
        }

        public int GetPosition(NodeViewModel node, IList<NodeViewModel> workingList)
        {
            var functionNode = node as FunctionViewModel;

            if (functionNode != null && functionNode.Function != null)
            {
                // IndexOf gives -1 when the function is not among its file's current functions.
                return functionNode.Function.Module.SourceFile.GetFunctions().ToList().IndexOf(functionNode.Function);
            }

            // Nodes that are not functions, or have no function, go to the front.
            return 0;
        }
    }
}
