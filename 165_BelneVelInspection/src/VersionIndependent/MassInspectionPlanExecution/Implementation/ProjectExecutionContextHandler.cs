/*
 * Builds an isolated dependency-injection container for each project execution and resolves an
 * IProjectExecutionContext from it, reusing read-only object stores from a pool. GetObjectStore
 * hands out the first free cached store, or creates one, and marks it busy. CloseObjectStore
 * closes that store's solution and marks it free again. A store taken by
 * CreateProjectExecutionContext is released only when CloseObjectStore is later called with it.
 * Until then the pool has to create another store for each new execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures;
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.Editors.Common.Contracts;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Run;
using BelneVel.InspectionCore.VersionIndependent.Logic;
using BelneVel.InspectionCore.VersionIndependent.Logic.Plan;
using BelneVel.InspectionCore.VersionMapping.Contracts;
using BelneVel.Inspection.RobotInfo;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Inspection.RobotInfo.Logic;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.RobotInfo;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;
using BelneVel.Krl2.Contracts;
using JetBrains.Annotations;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{

    public class ProjectExecutionContextHandler : IProjectExecutionContextHandler
    {
        /// <summary>
        /// Rejects any null dependency up front. The five services are kept for the handler's
        /// lifetime and shared by every context it creates.
        /// </summary>
        public ProjectExecutionContextHandler(
            [NotNull] IObjectStoreManager objectStoreManager,
            [NotNull] IInspectionFunctionProvider inspectionFunctionProvider,
            [NotNull] IEnumerableFileSystemAccess enumerableFileSystemAccess,
            [NotNull] IRunResultInspectionPlanInfoProvider runResultInspectionPlanInfoProvider,
            [NotNull] IFileModelWrapperProvider fileModelWrapperProvider)
        {
            if (objectStoreManager == null) throw new ArgumentNullException(nameof(objectStoreManager));
            if (inspectionFunctionProvider == null) throw new ArgumentNullException(nameof(inspectionFunctionProvider));
            if (enumerableFileSystemAccess == null) throw new ArgumentNullException(nameof(enumerableFileSystemAccess));
            if (runResultInspectionPlanInfoProvider == null) throw new ArgumentNullException(nameof(runResultInspectionPlanInfoProvider));
            if (fileModelWrapperProvider == null) throw new ArgumentNullException(nameof(fileModelWrapperProvider));

            this.objectStoreManager = objectStoreManager;
            this.inspectionFunctionProvider = inspectionFunctionProvider;
            this.enumerableFileSystemAccess = enumerableFileSystemAccess;
            this.runResultInspectionPlanInfoProvider = runResultInspectionPlanInfoProvider;
            this.fileModelWrapperProvider = fileModelWrapperProvider;
        }

        /// <summary>
        /// Each call builds a new Container, so registrations from one execution never leak into
        /// another. Only the handler's injected services and pooled object stores are shared across
        /// executions.
        /// </summary>
        public IProjectExecutionContext CreateProjectExecutionContext(string projectExecutionId)
        {
            var container = new Container();

            // Marks a pooled store busy. The caller must later pass it to CloseObjectStore, or it
            // stays unavailable for reuse.
            var objectStore = GetObjectStore();
            container.Register<IReadOnlyObjectStore>(objectStore).WithLifetime(Lifetime.PerResolveRequest);
            var atomsServices = new AtomsServicesComponent(objectStore);
            container.Register<AtomsServicesInterfaces.IAtomsServices>(atomsServices).WithLifetime(Lifetime.PerResolveRequest);
            // The as cast yields null when the solution does not implement IReadOnlySolution, and
            // that null is what gets registered.
            var readOnlySyritiaComponents = objectStore.Solution as IReadOnlySolution;
            container.Register<IReadOnlySolution>(readOnlySyritiaComponents).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IFileModelWrapperProvider>(fileModelWrapperProvider).WithLifetime(Lifetime.PerResolveRequest);

            // The logger and the console progress reporter both receive projectExecutionId, tying
            // their output to this execution.
            container.Register<IInspectionLogger>(c => new Logger(projectExecutionId)).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IRdcDataReader>(c => new RdcDataReader(c.Resolve<IInspectionLogger>())).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<Syritia.Components.IProgress>(c => new ConsoleProgressReporter(projectExecutionId)).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IFileSystemAccess>(c => new FileSystemAccess()).WithLifetime(Lifetime.PerResolveRequest);

            container.Register<IRunResultInterpreter, RunResultInterpreter>().WithLifetime(Lifetime.PerResolveRequest);
            // The factory resolves the logger and interpreter from the captured container rather
            // than from its parameter c. It combines them with the two handler-level providers.
            container.Register<IInspectionPlanRunner>(c => new InspectionPlanRunner(
                inspectionFunctionProvider, 
                runResultInspectionPlanInfoProvider, 
                container.Resolve<IInspectionLogger>(), 
                container.Resolve<IRunResultInterpreter>())).WithLifetime(Lifetime.PerResolveRequest);

            container.Register<IConfigurationDataAccess>(c => new ConfigurationDataAccess(enumerableFileSystemAccess, container.Resolve<IInspectionLogger>())).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IProjectConfigurationDataAccess>(c => new ProjectConfigurationDataAccess(container.Resolve<IInspectionLogger>())).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IMappedParameterFactory>(c => new MappedParameterFactory()).WithLifetime(Lifetime.PerResolveRequest);
            // The plan provider depends on the configuration accessors, the parameter factory and
            // the logger registered above, plus the shared inspection function provider.
            container.Register<IInspectionPlanProvider>(c => new InspectionPlanProvider(
                container.Resolve<IConfigurationDataAccess>(),
                container.Resolve<IProjectConfigurationDataAccess>(),
                container.Resolve<IMappedParameterFactory>(),
                inspectionFunctionProvider,
                container.Resolve<IInspectionLogger>()))
                .WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IParameterValidator>(c => new ParameterValidator()).WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IInspectionPlanValidator>(c => new InspectionPlanValidator(container.Resolve<IParameterValidator>(), container.Resolve<IInspectionLogger>())).WithLifetime(Lifetime.PerResolveRequest);

            // The environment creator receives the plan validator, which in turn is built with the
            // parameter validator.
            container.Register<IRunDataEnvironmentCreator>(c => new RunDataEnvironmentCreator(
                container.Resolve<IInspectionPlanValidator>(), 
                container.Resolve<IInspectionLogger>()))
                .WithLifetime(Lifetime.PerResolveRequest);
             
            // These type-only registrations leave it to the container to supply constructor
            // arguments from what is registered in it.
            container.Register<IPathProvider, PathProvider>().WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IKrlModelManager, ObjectStoreKrlModelManager>().WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IFileAccess, ObjectStoreFileAccess>().WithLifetime(Lifetime.PerResolveRequest);
            container.Register<IRobotInfoDataProvider, RobotInfoDataProvider>().WithLifetime(Lifetime.PerResolveRequest);
            // The container itself is passed into ProjectRunRobotInfoDataProvider, so that
            // provider can resolve further services from this execution's registrations.
            container.Register<IProjectRunRobotInfoDataProvider>(c => 
                new ProjectRunRobotInfoDataProvider(
                    container.Resolve<IRobotInfoDataProvider>(), 
                    container.Resolve<IFileAccess>(),
                    container.Resolve<IKrlModelManager>(),
                    container.Resolve<IInspectionLogger>(),
                    container))                
                .WithLifetime(Lifetime.PerResolveRequest);
            // Registered last so that every dependency it may need is already in the container
            // when it is resolved on the next line.
            container.Register<IProjectExecutionContext, ProjectExecutionContext>().WithLifetime(Lifetime.PerResolveRequest);
            return container.Resolve<IProjectExecutionContext>();
        }

        /// <summary>
        /// Returns a store to the pool. It is the counterpart to the store taken inside
        /// CreateProjectExecutionContext.
        /// </summary>
        public void CloseObjectStore(IReadOnlyObjectStore readOnlyObjectStore)
        {
            if (readOnlyObjectStore == null) throw new ArgumentNullException();

            // Checking IsOpen first means a second call with the same store does not call Close
            // again.
            if (readOnlyObjectStore.Solution.IsOpen)
                readOnlyObjectStore.Solution.Close();

            lock (LockObject)
            {
                // Matching is by reference on the interface. A store that did not come from this
                // handler's pool is still closed here but is not added to the pool.
                var cachedObjectStore = cachedObjectStores.FirstOrDefault(x => x.ReadOnlyObjectStore == readOnlyObjectStore);
                if (cachedObjectStore != null)
                    cachedObjectStore.IsFree = true;
            }
        }

        /// <summary>
        /// Every pooled store wraps its own freshly created object store from the manager. Creation
        /// only happens on a pool miss in GetObjectStore.
        /// </summary>
        private CachedObjectStore CreateCachedReadOnlyObjectStore()
        {
            return new CachedObjectStore(new ReadOnlyObjectStore(objectStoreManager.Create()));
        }

        private IReadOnlyObjectStore GetObjectStore()
        {
            lock (LockObject)
            {
                // Takes the first free entry in insertion order. For example, if executions A and
                // B hold stores 1 and 2, and A then closes store 1, the next call reuses store 1
                // and the pool stays at two.
                var cachedObjectStore = cachedObjectStores.FirstOrDefault(x => x.IsFree);
                // The pool grows only when every cached store is busy. Entries are never removed.
                if (cachedObjectStore == null)
                {
                    cachedObjectStore = CreateCachedReadOnlyObjectStore();
                    cachedObjectStores.Add(cachedObjectStore);
                }

                // The busy flag is set inside the same lock as the search. This prevents two
                // concurrent callers from receiving the same free store.
                cachedObjectStore.IsFree = false;
                return cachedObjectStore.ReadOnlyObjectStore;
            }
        }

        /// <summary>
        /// Every object store this handler has created. Each entry's IsFree flag records whether it
        /// is currently handed out.
        /// </summary>
        private readonly List<CachedObjectStore> cachedObjectStores = new List<CachedObjectStore>();
        private readonly IEnumerableFileSystemAccess enumerableFileSystemAccess;
        private readonly IFileModelWrapperProvider fileModelWrapperProvider;
        private readonly IInspectionFunctionProvider inspectionFunctionProvider;
        private readonly IObjectStoreManager objectStoreManager;
        /// <summary>
        /// Static, so the lock is shared by all handler instances even though each instance has its
        /// own pool list. Pool access is therefore serialized across every handler.
        /// </summary>
        private static readonly object LockObject = new object();
        private readonly IRunResultInspectionPlanInfoProvider runResultInspectionPlanInfoProvider;
    }
}
