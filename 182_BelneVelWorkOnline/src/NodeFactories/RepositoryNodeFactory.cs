/*
 * Supplies the tree's repository nodes: under the repositories root it lists every repository from
 * the resolved repository manager, sorted by name with a natural-order comparer, and wraps each
 * one in a view model.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;
using BelneVel.WorkOnline.Properties;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.NodeFactories
{
    public class RepositoryNodeFactory : NodeFactoryBase
    {
        [InjectionConstructor]
        public RepositoryNodeFactory(IContainer container, IFactoryOptions options) : base(container, options)
        {
        }

        public override bool CanCreateNode(object nodeObject, bool handled)
        {
            // Declines objects another factory has already handled; otherwise it claims any file
            // repository.
            if (handled)
            {
                return false;
            }

            return nodeObject is IFileRepository;
        }

        public override bool CanLoadChildren(ParentNodeViewModel parentNode)
        {
            return parentNode is RepositoriesViewModel;
        }

        /// <summary>
        /// Returns no node; repository nodes are created only through LoadChildren.
        /// </summary>
        public override NodeViewModel CreateNode(ParentNodeViewModel parent, object nodeObject)
        {
            return null;
        }
        public override IEnumerable<NodeViewModel> LoadChildren(
            ParentNodeViewModel parentNode, HashSet<object> handledObjects)
        {
            // As an iterator, this resolves the manager only when enumeration begins, and each
            // view model gets its own dispatcher and tree manager from the container.
            var repositories = Container.Resolve<IRepositoryManager>();
            var repositoryList = repositories.GetAllRepositories().OrderBy(r => r.Name, new NaturalSortComparer());

            foreach (var repository in repositoryList)
            {
                yield return new RepositoryViewModel(parentNode, Container.Resolve<IDispatcher>(), repository, Container.Resolve<ITreeManager>());
            }
        }
    }
}
