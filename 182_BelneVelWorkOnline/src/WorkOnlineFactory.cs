using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Debugging;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Debugging;
using BelneVel.WorkOnline.Modifications;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.Synchronization;
using BelneVel.WorkOnline.View;

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Creates the parts of the online work: the repositories below one root folder, and for each
    /// repository its connections (registered as the repository's services), modification tree,
    /// debug states and synchronisation; the explorer tree over all repositories. The program's
    /// factory adds its message box, filters and node factories.
    /// </summary>
    public abstract class WorkOnlineFactory : IWorkOnlineFactory
    {
        private IWorkOnlineIconManager iconManager;

        private IRepositoryManager repositoryManager;

        private TreeManager treeManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkOnlineFactory"/> class.
        /// </summary>
        /// <param name="container">The container the parts are resolved from and registered in.</param>
        /// <param name="repositoriesRootPath">The folder holding the repositories.</param>
        protected WorkOnlineFactory([NotNull] IContainer container, [NotNull] string repositoriesRootPath)
        {
            this.Container = container ?? throw new ArgumentNullException(nameof(container));
            this.RepositoriesRootPath = repositoriesRootPath ?? throw new ArgumentNullException(nameof(repositoriesRootPath));
            this.Filters = new List<IRepositoryFilter>();
            this.Options = new FactoryOptions();
        }

        /// <summary>
        /// Gets the container the parts are resolved from and registered in.
        /// </summary>
        public IContainer Container { get; }

        /// <summary>
        /// Gets the filters that hide files from the repositories and the synchronisation.
        /// </summary>
        public IList<IRepositoryFilter> Filters { get; }

        /// <summary>
        /// Gets the options of the node factories.
        /// </summary>
        public IFactoryOptions Options { get; }

        /// <summary>
        /// Gets the folder holding the repositories.
        /// </summary>
        public string RepositoriesRootPath { get; }

        /// <inheritdoc />
        public virtual IConnectionManager CreateConnectionManager(IFileRepository repository)
        {
            return GetOrAdd(repository, () => new ConnectionManager(this.CreateTargetFactory(), new XmlConnectionPersistence(repository.RootPath)));
        }

        /// <inheritdoc />
        public abstract IMessageBox CreateMessageBox();

        /// <inheritdoc />
        public virtual IModificationPersistence CreateModificationPersistor(IFileRepository repository)
        {
            return new XmlModificationPersistence(repository.RootPath);
        }

        /// <inheritdoc />
        public virtual IModificationTree CreateModificationTree(IFileRepository repository)
        {
            return GetOrAdd<IModificationTree>(repository, () =>
                {
                    var tree = new ModificationTree(repository, this.CreateModificationPersistor(repository), new Md5ChecksumProvider());
                    repository.ModificationHandler = tree;
                    return tree;
                });
        }

        /// <inheritdoc />
        public virtual IDebugStates CreateDebugInfos(IFileRepository repository)
        {
            return GetOrAdd<IDebugStates>(repository, () => new DebugStates(repository, this.Container.Resolve<IDebuggerManager>()));
        }

        /// <inheritdoc />
        public virtual IList<IRepositoryFilter> CreateRepositoryFilters()
        {
            return this.Filters.ToList();
        }

        /// <inheritdoc />
        public virtual IRepositoryManager CreateRepositoryManager()
        {
            this.repositoryManager = new RepositoryManager(this.RepositoriesRootPath, this);
            this.Container.Register<IRepositoryManager>(this.repositoryManager);
            return this.repositoryManager;
        }

        /// <inheritdoc />
        public virtual IWorkOnlineIconManager CreateIconManager()
        {
            return this.iconManager ?? (this.iconManager = new IconManager());
        }

        /// <inheritdoc />
        public virtual IRepositoryPersistence CreateRepositoryPersistence()
        {
            return new XmlRepositoryPersistence(this.RepositoriesRootPath);
        }

        /// <summary>
        /// Creates the explorer tree over the repositories: its nodes come from the node factories
        /// registered in the container (a list of <see cref="INodeFactory"/>).
        /// </summary>
        /// <returns>The tree.</returns>
        public virtual RepositoryTreeView CreateRepositoryTree()
        {
            return new RepositoryTreeView { DataContext = this.CreateTreeManager().CreateRootNode() };
        }

        /// <summary>
        /// Creates the manager of the explorer's nodes, once.
        /// </summary>
        /// <returns>The tree manager.</returns>
        public TreeManager CreateTreeManager()
        {
            if (this.treeManager == null)
            {
                if (this.repositoryManager == null)
                {
                    this.CreateRepositoryManager();
                }

                this.treeManager = new TreeManager(this.Container, this.Options, this.CreateIconManager());
                this.Container.Register<ITreeManager>(this.treeManager);
            }

            return this.treeManager;
        }

        /// <inheritdoc />
        public virtual ISyncManager CreateSyncManager(IFileRepository repository)
        {
            return GetOrAdd<ISyncManager>(repository, () => new SyncManager(this.CreateRepositoryFilters()));
        }

        /// <inheritdoc />
        public virtual IConnetionTargetFactory CreateTargetFactory()
        {
            return new TargetFactory(this.Container);
        }

        private static T GetOrAdd<T>(IFileRepository repository, Func<T> create) where T : class
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            var existing = repository.GetService(typeof(T)) as T;
            if (existing != null)
            {
                return existing;
            }

            var created = create();
            repository.AddService(typeof(T), created);
            return created;
        }
    }
}
