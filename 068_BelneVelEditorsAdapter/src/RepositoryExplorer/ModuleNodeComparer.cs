/*
 * Orders sibling nodes so that directories come before existing module nodes, whichever argument
 * order is given, and leaves every other pair to the base comparer.
 */
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    internal class ModuleNodeComparer : NodeViewModelComparer
    {
        public override int Compare(NodeViewModel x, NodeViewModel y)
        {
            if (x is ExistingModuleViewModel && y is DirectoryViewModel)
            {
                return 1;
            }
            if (x is DirectoryViewModel && y is ExistingModuleViewModel)
            {
                return -1;
            }
            return base.Compare(x, y);
        }
    }
}
