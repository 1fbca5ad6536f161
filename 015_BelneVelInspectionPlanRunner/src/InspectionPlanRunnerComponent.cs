/*
 * Sets up the dependency container that a Syritia component uses to run inspection plans in
 * batches. Initialize builds the container over the component framework and subscribes to the
 * framework's StartupCompleting event. That handler registers the logger, file-system access,
 * validators, report and executor services, mostly as singletons. GetService asks the container
 * first and falls back to the base component's lookup. BatchExecutionRunner resolves lazily from
 * the container, and the two lifetime-context callbacks hand the framework to each context, with
 * RunInitialize also adding the plan runner.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.DependencyInjection.Logic;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.CoreUtil.Logging;
using BelneVel.Inspection.PrintDocuments;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Logic;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
using BelneVel.InspectionCore.Properties;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Run;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.InspectionCore.VersionIndependent.Logic.Run;
using BelneVel.InspectionCore.VersionMapping;
using BelneVel.InspectionCore.VersionMapping.Contracts;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using BelneVel.InspectionPlanRunner.Implementation;
using System;

namespace BelneVel.InspectionPlanRunner
{
    using InspectionPlanRunner = BelneVel.InspectionCore.VersionIndependent.Logic.Plan.InspectionPlanRunner;

    /// <summary>
    /// Acts as the service provider for its own container and as the lifetime-context handler that
    /// the container hands out.
    /// </summary>
    public class InspectionPlanRunnerComponent : SyritiaComponent, IServiceProvider, ILifeContextHandler
    {
        #region Methods

        /// <summary>
        /// Prepares a context for running plans: it gets the framework instance and a type mapping
        /// for the plan runner.
        /// </summary>
        public void RunInitialize(ILifetimeContext lifetimeContext)
        {
            lifetimeContext.Register<ISyritiaComponentFramework>(ComponentFramework);

            // InspectionPlanRunner is the alias for the Logic.Plan class, which is needed because
            // the enclosing namespace has the same name.
            lifetimeContext.Register<IInspectionPlanRunner, InspectionPlanRunner>();
        }

        /// <summary>
        /// Unlike RunInitialize, it registers only the framework, so these contexts get no plan
        /// runner mapping.
        /// </summary>
        public void EnvironmentInitialize(ILifetimeContext lifetimeContext)
        {
            lifetimeContext.Register<ISyritiaComponentFramework>(ComponentFramework);
        }

        public object GetService(Type service)
        {
            // A null type returns null at once, without asking the container or the base lookup.
            if (service == null)
            {
                return null;
            }

            object serviceFound = null;

            // TypeLoader is null until Initialize runs, so earlier calls use only the base lookup.
            if (TypeLoader != null)
            {
                serviceFound = TypeLoader.Resolve(service);
            }

            // A null result from the container falls through to the base lookup. The startup
            // handler depends on this to reach framework services such as the object store
            // manager.
            return serviceFound ?? base.GetService(service);
        }

        #endregion Methods

        #region Properties

        private IBatchExecutionRunner batchExecutionRunner;

        public IBatchExecutionRunner BatchExecutionRunner
        {
            get
            {
                // Resolves on the first read and caches the instance. A null result is not cached,
                // so the next read resolves again. TypeLoader is used without a null check, so
                // reading this before Initialize throws.
                return batchExecutionRunner ?? (batchExecutionRunner = TypeLoader.Resolve<IBatchExecutionRunner>());
            }
        }

        private IExtendedContainer TypeLoader { get; set; }

        #endregion Properties

        public override void Initialize()
        {
            // The container is created even without a framework, but then the startup handler is
            // never attached and no registrations are made.
            TypeLoader = new Container(ComponentFramework);

            if (ComponentFramework != null)
            {
                ComponentFramework.StartupCompleting += OnComponentFrameworkStartupCompleting;
            }
        }

        private void OnComponentFrameworkStartupCompleting(object sender, EventArgs e)
        {
            // The logger must be registered before the next line, which resolves it at once.
            TypeLoader.Register<IInspectionLogger, Logger>().WithLifetime(Lifetime.Singleton);
            // ILogger is bound to the already-resolved IInspectionLogger instance, so both
            // interfaces share one Logger object.
            TypeLoader.Register<ILogger>(TypeLoader.Resolve<IInspectionLogger>()).WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IProgress, ConsoleProgressReporter>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IDirectoryWalker, DirectoryWalker>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<ILifetimeContextFactory, LifetimeContextFactory>().WithLifetime(Lifetime.Singleton);
            // Contexts that need a lifetime-context handler get this component, which supplies the
            // two initialize callbacks.
            TypeLoader.Register<ILifeContextHandler>(this);
            // The value is whatever GetService returns, which can be null if neither the container
            // nor the framework provides a manager.
            TypeLoader.Register<IObjectStoreManager>(GetService(typeof(IObjectStoreManager)) as IObjectStoreManager);

            // Each time the container runs this factory, it calls Create on the manager and wraps
            // the result in a new read-only store.
            TypeLoader.Register<IReadOnlyObjectStore>((container) => new ReadOnlyObjectStore(container.Resolve<IObjectStoreManager>().Create()));

            TypeLoader.Register<IEnumerableFileSystemAccess, FileSystemAccess>().WithLifetime(Lifetime.Singleton);
            // Forwards to the singleton registered just above, so both interfaces yield the same
            // FileSystemAccess.
            TypeLoader.Register<IFileSystemAccess>((container) => container.Resolve<IEnumerableFileSystemAccess>());
            // Resolves immediately, so IFileCreationFileSystemAccess is pinned to that same
            // instance. This line must therefore come after the two registrations above it.
            TypeLoader.Register<IFileCreationFileSystemAccess>(TypeLoader.Resolve<IFileSystemAccess>()).WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IEnvironmentValidator, EnvironmentValidator>().WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IFolderResolver, FolderResolver>().WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IRunResultInspectionPlanInfoProvider, RunResultInspectionPlanInfoProvider>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IInspectionFunctionProvider, InspectionFunctionProvider>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IConfigurationDataAccess, ConfigurationDataAccess>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IProjectConfigurationDataAccess, ProjectConfigurationDataAccess>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IMappedParameterFactory, MappedParameterFactory>().WithLifetime(Lifetime.Singleton);
            // This has no singleton lifetime, unlike most registrations here, and the same holds
            // for the project context handler and converter below.
            TypeLoader.Register<IInspectionPlanProvider, InspectionPlanProvider>();
            TypeLoader.Register<IParameterValidator, ParameterValidator>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IInspectionPlanValidator, InspectionPlanValidator>().WithLifetime(Lifetime.Singleton);
            // Wraps this assembly's resource manager for lookups of localized text.
            TypeLoader.Register<IResourceManagerWrapper>((container) => new ResourceManagerWrapper(Resources.ResourceManager));

            // Fetched through GetService, like the object store manager, and registered as
            // whatever it returns.
            IFileModelWrapperProvider fileModelWrapperProvider = GetService(typeof(IFileModelWrapperProvider)) as IFileModelWrapperProvider;
            TypeLoader.Register<IFileModelWrapperProvider>(fileModelWrapperProvider).WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IProjectExecutionContextHandler, ProjectExecutionContextHandler>();
            TypeLoader.Register<IProjectConverter, ProjectConverter>();
            TypeLoader.Register<IExecutorErrorHandler, ExecutorErrorHandler>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<INameSuffixEnumerator, NameSuffixEnumerator>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IReportFileNameGenerator, ReportFileNameGenerator>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IReportGenerator, ReportGenerator>().WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IUniqueFolderNameGenerator, UniqueFolderNameGenerator>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<ICopyHandler, CopyHandler>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IXpsFileCreator, XpsFileCreator>().WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IBatchExecutorProgressReporter, ConsoleBatchExecutorProgressReporter>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IBatchExecutorOperationContext, BatchExecutorOperationContext>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IOperationContext, OperationContext>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IProjectExecutor, ProjectExecutor>().WithLifetime(Lifetime.Singleton);
            TypeLoader.Register<IBatchExecutor, BatchExecutor>().WithLifetime(Lifetime.Singleton);

            // BatchExecutionRunner reads this registration, so the property works only after this
            // handler has run.
            TypeLoader.Register<IBatchExecutionRunner, BatchExecutionRunner>().WithLifetime(Lifetime.Singleton);

            TypeLoader.Register<IMessageGenerator, MessageGenerator>().WithLifetime(Lifetime.Singleton);
        }

    }
}
