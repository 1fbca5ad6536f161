/*
 * Runs an inspection plan on behalf of a script and returns its batch result. Execute copies the
 * script's parameters into RunnerParameters, checks that a report folder and a project folder are
 * given, and fills in the temp copy folder and the option packages folder. It then resolves a
 * batch runner from a private container and waits for its task. The container is filled once in
 * the constructor, partly with instances taken from the host container. The script logger is added
 * to that container on the first Execute call only, while the nested progress reporter is created
 * anew on each call with that call's logger.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.View;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.Inspection.Checksum;
using BelneVel.Inspection.PrintDocuments;
using BelneVel.Inspection.RobotInfo;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.Inspection.RobotInfo.Logic;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.BatchInspection;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Step;
using BelneVel.Inspection.VersionIndependent.Logic;
using BelneVel.Inspection.VersionIndependent.Logic.BatchInspection;
using BelneVel.Inspection.VersionIndependent.Logic.Plan;
using BelneVel.Inspection.VersionIndependent.Logic.Step;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands;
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
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.DependencyInjection.Logic;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.CoreUtil.MultiThreading;
using Syritia.Components;
using Syritia.ObjectStore;
using IResourceManagerWrapper = BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IResourceManagerWrapper;
using ResourceManagerWrapper = BelneVel.InspectionCore.VersionIndependent.Logic.ResourceManagerWrapper;

namespace Landalia.WorkVisual.Scripting.InspectionPlan
{
    /// <summary>
    /// The script runner to run an inspection plan.
    /// </summary>
    [ScriptExport(typeof(IInspectionPlanScriptRunner), typeof(InspectionPlanExecutor), Singleton = true)]
    public class InspectionPlanExecutor : ScriptingObject, IInspectionPlanScriptRunner
    {
        #region Fields

        /// <summary>
        /// Combined with the system temp path to form the project copy folder, so with a temp path
        /// of "C:\Temp\" projects are copied below "C:\Temp\Inspection" on every run.
        /// </summary>
        private const string InspectionFolderName = "Inspection";
        /// <summary>
        /// Private container that holds the whole inspection service graph. It is kept apart from
        /// the host container passed to the base class, which is only used to fetch a few shared
        /// instances while services are being registered.
        /// </summary>
        private readonly IExtendedContainer inspectionPlanExecutorContainer = new Container();
        /// <summary>
        /// Set once the first script logger has been registered. The ILogger registration is never
        /// replaced, so services that take ILogger from this container keep the logger from the
        /// first Execute call.
        /// </summary>
        private bool loggerRegistered;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="originalObject">The original object.</param>
        public InspectionPlanExecutor(IContainer container, object originalObject) : base(
            container,
            originalObject)
        {
            // Registration runs here so the container is complete before any Execute call.
            // base.Container is already set at this point because the base constructor runs first.
            RegisterServices();
        }

        /// <summary>
        /// Executes an inspection plan with the given parameters.
        /// </summary>
        /// <param name="scriptingInspectionPlanParameters">The scripting inspection plan parameters</param>
        /// <param name="scriptLogger">The script logger.</param>
        public BatchRunResult Execute(
            ScriptingInspectionPlanParameters scriptingInspectionPlanParameters,
            ILogger scriptLogger)
        {
            // Both arguments are checked before any parameters are built or services resolved, so
            // a null argument leaves the container unchanged.
            if (scriptingInspectionPlanParameters == null)
            {
                throw new ArgumentNullException(nameof(scriptingInspectionPlanParameters));
            }

            if (scriptLogger == null)
            {
                throw new ArgumentNullException(nameof(scriptLogger));
            }

            // Only the script-visible settings are copied here; the two folder paths that are not
            // copied are set further down.
            var runnerParameters = CreateRunnerParameters(scriptingInspectionPlanParameters);
            // An invalid parameter throws before the logger is registered, so a failed first call
            // leaves loggerRegistered false and the next call still registers its own logger.
            ValidateParameters(runnerParameters);

            // Registering ILogger a second time is avoided, so later calls with a different logger
            // do not change what the container hands out; those loggers only reach the per-call
            // progress reporter created below.
            if (!loggerRegistered)
            {
                this.inspectionPlanExecutorContainer.RegisterInstance<ILogger, ILogger>(scriptLogger)
                    .WithLifetime(Lifetime.Singleton);
                loggerRegistered = true;
            }

            // Always overwritten, so callers cannot choose where projects are copied; every run on
            // this machine shares the same temp subfolder.
            runnerParameters.ProjectCopyFolderPath = Path.Combine(Path.GetTempPath(), InspectionFolderName);
            // The folder where inspection functions are looked up comes from the running
            // application's option packages path, not from the script.
            runnerParameters.FunctionFolderPath = TheApplication.OptionPackagesPath;

            // IBatchInspectionRunnerExecutor is registered without an explicit singleton lifetime,
            // unlike most services, and it is resolved fresh on each call.
            var batchInspectionRunnerExecutor =
                this.inspectionPlanExecutorContainer.Resolve<IBatchInspectionRunnerExecutor>();
            // A new reporter is built here with this call's logger instead of resolving the
            // IBatchExecutorProgressReporter registered in the container. Progress messages
            // therefore go to the logger passed to this call even after the first call.
            IBatchExecutorProgressReporter batchExecutorProgressReporter = new ScriptingInspectionPlanLogger(scriptLogger);
            Task<BatchRunResult> inspectionPlanTask =
                batchInspectionRunnerExecutor.RunCoreAsync(runnerParameters, batchExecutorProgressReporter);
            // Execute is synchronous for the script. The predicate on IsCompleted is handed to
            // WaitHelper, which returns once the run task has finished.
            WaitHelper.WaitWithoutBlockingThread(() => inspectionPlanTask.IsCompleted);

            // The task is complete at this point. If the run faulted or was cancelled, reading
            // Result throws an AggregateException that carries the failure, instead of returning a
            // result.
            return inspectionPlanTask.Result;
        }

        /// <summary>
        /// Plain field-by-field mapping. ProjectCopyFolderPath and FunctionFolderPath are left
        /// unset here because Execute always sets them itself.
        /// </summary>
        private static RunnerParameters CreateRunnerParameters(ScriptingInspectionPlanParameters scriptingInspectionPlanParameters)
        {
            return new RunnerParameters
            {
                CreateRobotInfo = scriptingInspectionPlanParameters.CreateRobotInfo,
                CreateRobotInfoOnly = scriptingInspectionPlanParameters.CreateRobotInfoOnly,
                InspectionPlanFilePath = scriptingInspectionPlanParameters.InspectionPlanFilePath,
                MaxExecutionDuration = scriptingInspectionPlanParameters.MaxExecutionDuration,
                ProjectFolderPath = scriptingInspectionPlanParameters.ProjectFolderPath,
                RegularExpressionMode = scriptingInspectionPlanParameters.RegularExpressionMode,
                ReportFolderPath = scriptingInspectionPlanParameters.ReportFolderPath,
                SearchMode = scriptingInspectionPlanParameters.SearchMode,
                SearchParameter = scriptingInspectionPlanParameters.SearchParameter
            };
        }

        /// <summary>
        /// Only the two folder paths are checked here; every other setting is passed on unchecked.
        /// Because the report folder is tested first, a call missing both folders reports only the
        /// report folder, and a value of "   " counts as missing just like null.
        /// </summary>
        private static void ValidateParameters(RunnerParameters runnerParameters)
        {
            if (runnerParameters.ReportFolderPath.IsNullOrWhiteSpace())
            {
                throw new InvalidOperationException("Report folder must be specified.");
            }

            if (runnerParameters.ProjectFolderPath.IsNullOrWhiteSpace())
            {
                throw new InvalidOperationException("Project folder must be specified.");
            }
        }

        /// <summary>
        /// Factory registrations run only when a service is resolved, so their order here does not
        /// matter for them. The RegisterInstance calls, by contrast, resolve the host services
        /// right away during construction.
        /// </summary>
        private void RegisterServices()
        {
            // No lifetime is given, and each resolve wraps a store obtained from
            // IObjectStoreManager.Create(). The manager is taken from this container when the
            // store is resolved, so its later registration below is already in place.
            this.inspectionPlanExecutorContainer.Register<IReadOnlyObjectStore>(
                container => new ReadOnlyObjectStore(container.Resolve<IObjectStoreManager>().Create()));

            // Gives the inspection services access to the string resources of the inspection core
            // assembly through a single shared wrapper.
            this.inspectionPlanExecutorContainer.Register<IResourceManagerWrapper>(container => new ResourceManagerWrapper(Resources.ResourceManager))
                .WithLifetime(Lifetime.Singleton);

            // The configuration service is taken from this container at the moment
            // UserConfigAccess is first resolved, not now.
            this.inspectionPlanExecutorContainer.Register<IUserConfigAccess>(
                    container => new UserConfigAccess(container.Resolve<ISyritiaConfigurationService>()))
                .WithLifetime(Lifetime.Singleton);

            // This host instance and the next two are resolved from the host container once, here,
            // and shared between the host and the inspection services.
            this.inspectionPlanExecutorContainer.RegisterInstance<ISyritiaComponentFramework, ISyritiaComponentFramework>(base.Container.Resolve<ISyritiaComponentFramework>())
                .WithLifetime(Lifetime.Singleton);
            // Unlike the neighbouring instances, this one is registered without an explicit
            // lifetime. It is the manager used by the IReadOnlyObjectStore factory above.
            this.inspectionPlanExecutorContainer.RegisterInstance<IObjectStoreManager, IObjectStoreManager>(base.Container.Resolve<IObjectStoreManager>());
            this.inspectionPlanExecutorContainer.RegisterInstance<IFileModelWrapperProvider, IFileModelWrapperProvider>(base.Container.Resolve<IFileModelWrapperProvider>())
                .WithLifetime(Lifetime.Singleton);
            // Services that ask for IProgress get ConsoleProgressReporter, not the nested script
            // logger, even though that class also implements IProgress.
            this.inspectionPlanExecutorContainer.RegisterService<IProgress, ConsoleProgressReporter>()
                .WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IDirectoryWalker, DirectoryWalker>()
                .WithLifetime(Lifetime.Singleton);
            // FileSystemAccess is also registered for IFileSystemAccess and
            // IFileCreationFileSystemAccess further down, so one implementation type serves three
            // interfaces.
            this.inspectionPlanExecutorContainer.RegisterService<IEnumerableFileSystemAccess, FileSystemAccess>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IEnvironmentValidator, EnvironmentValidator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionPlanValidator, InspectionPlanValidator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IBatchExecutorOperationContext, BatchExecutorOperationContext>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IProjectExecutor, ProjectExecutor>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IBatchExecutor, BatchExecutor>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IExecutorErrorHandler, ExecutorErrorHandler>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IUniqueFolderNameGenerator, UniqueFolderNameGenerator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<ICopyHandler, CopyHandler>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IOperationContext, OperationContext>().WithLifetime(Lifetime.Singleton);
            // This registration and the one for IProjectConverter have no singleton lifetime,
            // unlike the services around them.
            this.inspectionPlanExecutorContainer.RegisterService<IProjectExecutionContextHandler, ProjectExecutionContextHandler>();
            this.inspectionPlanExecutorContainer.RegisterService<IProjectConverter, ProjectConverter>();
            this.inspectionPlanExecutorContainer.RegisterService<IBatchExecutionRunner, BatchExecutionRunner>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<ITheApplication, TheApplication>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IFileSystemAccess, FileSystemAccess>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IFileSystemRightsChecker, FileSystemRightsChecker>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IFileCreationFileSystemAccess, FileSystemAccess>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionLogger, InspectionLogger>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IConfigurationDataAccess, ConfigurationDataAccess>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IProjectConfigurationDataAccess, ProjectConfigurationDataAccess>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IMappedParameterFactory, MappedParameterFactory>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IFolderResolver, FolderResolver>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IRunResultInspectionPlanInfoProvider, RunResultInspectionPlanInfoProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionFunctionProvider, InspectionFunctionProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionPlanProvider, InspectionPlanProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionStepAdapterDuplicator, InspectionStepAdapterDuplicator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<INameSuffixEnumerator, NameSuffixEnumerator>().WithLifetime(Lifetime.Singleton);
            // File and folder dialog wrappers are registered for the plan services, even though
            // this runner is driven from a script.
            this.inspectionPlanExecutorContainer.RegisterService<ISaveFileDialog, SaveFileDialogWrapper>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IFolderBrowserDialog, FolderBrowserDialogWrapper>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionFunctionValidator, InspectionFunctionValidator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IParameterValidator, ParameterValidator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionPlanRunner, InspectionPlanRunner>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IXpsFileCreator, XpsFileCreator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IReportFileNameGenerator, ReportFileNameGenerator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IReportGenerator, ReportGenerator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<ILifetimeContextFactory, LifetimeContextFactory>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IAdapterReloader, AdapterReloader>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IAdapterCreator, AdapterCreator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IExporter, Exporter>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IImporter, Importer>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IAdapterModelSynchronizer, AdapterModelSynchronizer>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IPathProvider, PathProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IRobotInfoDataProvider, RobotInfoDataProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IInspectionPlanRunnerExecutor, InspectionPlanRunnerExecutor>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IRunResultInterpreter, RunResultInterpreter>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IBatchRunResultInterpreter, BatchRunResultInterpreter>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IMessageGenerator, MessageGenerator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IChecksumProvider, ChecksumProvider>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IChecksumValidator, ChecksumValidator>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IChecksumHelper, ChecksumHelper>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<ISerializer, Serializer>().WithLifetime(Lifetime.Singleton);
            // This container registration of the reporter is not used by Execute, which builds its
            // own instance. Its constructor needs an ILogger, which this container only holds
            // after Execute has registered the script logger.
            this.inspectionPlanExecutorContainer.RegisterService<IBatchExecutorProgressReporter, ScriptingInspectionPlanLogger>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IBatchRunPreparer, BatchRunPreparer>().WithLifetime(Lifetime.Singleton);
            this.inspectionPlanExecutorContainer.RegisterService<IBatchInspectionRunnerExecutorFinalizer, BatchInspectionRunnerExecutorFinalizer>().WithLifetime(Lifetime.Singleton);

            // This and the next registration carry no singleton lifetime. The last of them is the
            // entry point that Execute resolves.
            this.inspectionPlanExecutorContainer.RegisterService<ICrcGenerator, CrcGenerator>();
            this.inspectionPlanExecutorContainer.RegisterService<IBatchInspectionRunnerExecutor, BatchInspectionRunnerExecutor>();
        }

        #region Nested Types

        /// <summary>
        /// Bridges the batch runner's progress reporting to the script's logger. Only messages are
        /// forwarded; step counts, begin and end notifications are dropped, and cancellation is
        /// never requested.
        /// </summary>
        private class ScriptingInspectionPlanLogger : IBatchExecutorProgressReporter, IProgress
        {
            #region Fields

            private readonly ILogger scriptLogger;

            #endregion

            #region Constructors

            /// <summary>
            /// Fails fast on a null logger so that later Progress calls can log without checking
            /// for null.
            /// </summary>
            public ScriptingInspectionPlanLogger([NotNull] ILogger scriptLogger)
            {
                this.scriptLogger = scriptLogger ?? throw new ArgumentNullException(nameof(scriptLogger));
            }

            #endregion

            #region IProgress Members

            /// <summary>
            /// Step totals and phase names carry no message text, so nothing is logged for them.
            /// </summary>
            public void Begin(string name, int maxSteps)
            {
                // nothing to do
            }

            public void Progress(float stepsCompleted)
            {
                // nothing to do
            }

            /// <summary>
            /// stepsCompleted is ignored. Each message is written at Info level exactly as given,
            /// so the script log holds the message sequence without percentages.
            /// </summary>
            public void Progress(float stepsCompleted, string message)
            {
                this.scriptLogger.Info(message);
            }

            public IProgress CreateSubProgress()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Always false, so a run reported through this object cannot be cancelled from the
            /// script. The only limit on its length is MaxExecutionDuration passed in the
            /// parameters.
            /// </summary>
            public bool CancelRequested()
            {
                return false;
            }

            public void EnableCancellation(bool enable)
            {
                // nothing to do
            }

            /// <summary>
            /// End carries no text, so the log shows no completion line from here; the outcome is
            /// only in the returned BatchRunResult.
            /// </summary>
            public void End()
            {
                // nothing to do
            }

            #endregion
        }

        #endregion
    }
}
