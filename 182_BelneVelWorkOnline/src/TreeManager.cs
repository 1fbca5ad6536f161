#region Using Directives
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.ViewModel;
#endregion

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Manager class for the node factories. 
    /// </summary>
    public class TreeManager : ITreeManager
    {
        private readonly IWorkOnlineIconManager iconManager;
        private readonly ReadOnlyCollection<INodeFactory> readOnlyFactories;
        private IOutputWindow logger;
        private RepositoriesViewModel rootNode;

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="TreeManager"/> type.
        /// </summary>
        public TreeManager(IContainer container, IFactoryOptions options, IWorkOnlineIconManager iconManager)
        {
            this.iconManager = iconManager;
            this.Container = container;
            this.Options = options;
            // The factory list is resolved once. Factories registered later in the container are
            // not seen.
            IList<INodeFactory> readOnlyFactoriesTemporary = this.Container.Resolve<IList<INodeFactory>>();
            this.readOnlyFactories = new ReadOnlyCollection<INodeFactory>(readOnlyFactoriesTemporary);
        }

        #endregion

        #region Properties

        public IFactoryOptions Options { get; private set;}

        /// <summary>
        /// Gets the node factories which are managed by this instance.
        /// </summary>
        public IList<INodeFactory> Factories
        {
            get { return this.readOnlyFactories; }
        }

        public IContainer Container { get; private set; }

        /// <summary>
        /// Gets the tracer logger for this manager instance.
        /// </summary>
        public IOutputWindow TraceLogger
        {
            get
            {
                // The logger is created lazily, on first use, and is not thread-safe.
                if (this.logger == null)
                    this.logger = OutputWindow.GetInstance("BelneVel.WorkOnline");
                return this.logger;
            }
            // Method mostly used for testing purposes.
            internal set
            {
                this.logger = value;
            }
        }

        #endregion

        /// <summary>
        /// Method that loads the children of the node.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public IEnumerable<NodeViewModel> LoadChildren(ParentNodeViewModel parentNode)
        {
            // One set is shared by every factory for this parent, so a factory can mark objects as
            // handled and keep later factories from creating nodes for them again.
            var handledObjects = new HashSet<object>();

            foreach (INodeFactory nodeFactory in this.Factories.Where(f => f.CanLoadChildren(parentNode)))
            {
                IList<NodeViewModel> childNodes;
                try
                {
                    // ToList forces the factory to run inside the try. A failing factory is logged
                    // and skipped, and the other factories still contribute.
                    childNodes = nodeFactory.LoadChildren(parentNode, handledObjects).ToList();
                }
                catch (Exception ex)
                {
                    this.TraceError(nodeFactory.GetType().FullName, parentNode, ex);
                    continue;
                }

                foreach (NodeViewModel node in childNodes)
                {
                    node.Factory = nodeFactory;
                    node.IconManager = this.iconManager;
                    this.ExpandWhenPossible(node);
                    // The enumeration is lazy: a factory runs only when the caller has consumed
                    // the nodes of the factories before it.
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Method for creating the nodes for an object in the tree.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public IEnumerable<NodeViewModel> CreateNodes(ParentNodeViewModel parent, object nodeObject)
        {
            var handled = false;
            foreach (INodeFactory factory in this.Factories)
            {
                // The handled flag tells each later factory whether an earlier one already created
                // a node. Several factories may still add nodes for the same object.
                if (!factory.CanCreateNode(nodeObject, handled))
                    continue;

                NodeViewModel node = factory.CreateNode(parent, nodeObject);
                if (node == null)
                    continue;

                node.Factory = factory;
                node.IconManager = this.iconManager;
                handled = true;

                var parentNode = node as ParentNodeViewModel;

                // This follows the same rule as ExpandWhenPossible: a parent no factory can load
                // children for is expanded at once, so it never shows an expander with nothing
                // behind it.
                if (parentNode != null && this.Factories.All(f => !f.CanLoadChildren(parentNode)))
                    parentNode.IsExpanded = true;

                yield return node;
            }
        }

        /// <summary>
        /// Method to create the root node for all repositories.
        /// </summary>
        /// <returns></returns>
        public RepositoriesViewModel CreateRootNode()
        {
            // The root is created once and reused. Later calls ignore any changes in the
            // container.
            if (this.rootNode == null)
            {
                IRepositoryManager instance = this.Container.Resolve<IRepositoryManager>();
                IDispatcher dispatcher = this.Container.Resolve<IDispatcher>();
                this.rootNode = new RepositoriesViewModel(instance, dispatcher, this);
            }
            return this.rootNode;
        }

        #region Helpers

        /// <summary>
        /// Expands the node when it is a parent node whose children
        /// cannot be loaded by any factory.
        /// </summary>
        /// <param name="node"></param>
        private void ExpandWhenPossible(NodeViewModel node)
        {
            var parentNode = node as ParentNodeViewModel;
            if (parentNode == null)
                return;

            if (this.Factories.All(f => !f.CanLoadChildren(parentNode)))
                parentNode.IsExpanded = true;
        }

        /// <summary>
        /// Traces an error instance.
        /// </summary>
        private void TraceError(string factoryName, ParentNodeViewModel parentNode, Exception ex)
        {
            // The exception is written to the debug log and also to the WorkOnline output window.
            DebugLogger.WriteError(ex);

            this.TraceLogger.Error("The node factory {0} caused an exception while loading the children for {1}(Type: {2})",
                factoryName, parentNode.DisplayName, parentNode.GetType().FullName);
            this.TraceLogger.Error(ex.ToString());
        }

        #endregion
    }
}
