namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.RobotInfo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.RobotInfo.Contracts.Data;
    using BelneVel.Inspection.RobotInfo.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// The inspection run robot info data provider.
    /// </summary>
    public class ProjectRunRobotInfoDataProvider : IProjectRunRobotInfoDataProvider
    {
        /// <summary>
        /// The container.
        /// </summary>
        private readonly IContainer container;

        /// <summary>
        /// The file access.
        /// </summary>
        private readonly IFileAccess fileAccess;

        /// <summary>
        /// The krl model manager.
        /// </summary>
        private readonly IKrlModelManager krlModelManager;

        /// <summary>
        /// The inspection logger.
        /// </summary>
        private readonly IInspectionLogger logger;

        /// <summary>
        /// The robot info data provider.
        /// </summary>
        private readonly IRobotInfoDataProvider robotInfoDataProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectRunRobotInfoDataProvider"/> class.
        /// </summary>
        /// <param name="robotInfoDataProvider">
        /// The robot info data provider.
        /// </param>
        /// <param name="fileAccess">
        /// The file access.
        /// </param>
        /// <param name="krlModelManager">
        /// The krl model manager.
        /// </param>
        /// <param name="logger">
        /// The inspection Logger.
        /// </param>
        /// <param name="container">
        /// The dependency injection container.
        /// </param>
        public ProjectRunRobotInfoDataProvider(
            [NotNull] IRobotInfoDataProvider robotInfoDataProvider, 
            [NotNull] IFileAccess fileAccess,
            [NotNull] IKrlModelManager krlModelManager,
            [NotNull] IInspectionLogger logger,
            [NotNull] IContainer container)
        {
            // Every dependency is checked here so that a missing registration fails when the
            // provider is built rather than partway through a batch run.
            if (robotInfoDataProvider == null)
            {
                throw new ArgumentNullException("robotInfoDataProvider");
            }

            if (fileAccess == null)
            {
                throw new ArgumentNullException("fileAccess");
            }

            if (krlModelManager == null)
            {
                throw new ArgumentNullException("krlModelManager");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // The stored services are passed through unchanged to the robot info provider for
            // every controller, so all controllers of one project share the same instances.
            this.robotInfoDataProvider = robotInfoDataProvider;
            this.fileAccess = fileAccess;
            this.krlModelManager = krlModelManager;
            this.logger = logger;
            this.container = container;
        }

        /// <summary>
        /// Creates the robot information.
        /// </summary>
        /// <param name="objectStore">The syritia object store object.</param>
        /// <param name="projectInfo">The project info.</param>
        /// <returns>The robot infos.</returns>
        public IList<RobotInfoData> CreateRobotInformation(
            Syritia.ObjectStore.IObjectStore objectStore,
            [NotNull] BelneVel.InspectionCore.VersionIndependent.Contracts.Data.ProjectInfo projectInfo)
        {
            // The result list is created before the argument check, so an empty list, never null,
            // is returned when the project has no controllers.
            var robotInfoDatas = new List<RobotInfoData>();
            if (projectInfo == null)
            {
                throw new ArgumentNullException("projectInfo");
            }

            // A null or empty controller collection is not an error: it is logged as information
            // and an empty list is returned, so the batch can go on with the next project.
            if (projectInfo.DeviceControllers == null || !projectInfo.DeviceControllers.Any())
            {
                // The project name is only put into the message when it is set; otherwise a
                // generic text is logged.
                string message = projectInfo.ProjectName != null
                                     ? "Project '" + projectInfo.ProjectName
                                       + "' has no device controller. Robot info sheet cannot be created."
                                     : "No device controller available. Robot info sheet cannot be created.";
                this.logger.WriteInfo(message);
                return robotInfoDatas;
            }

            // One entry is added per controller, in the order the project lists them, so a project
            // with three controllers gives a list of three entries.
            foreach (var deviceController in projectInfo.DeviceControllers)
            {
                // The object store is passed on as given and is not checked here.
                var data = this.robotInfoDataProvider.ProvideRobotInfoData(
                    objectStore,
                    this.fileAccess,
                    this.krlModelManager,
                    this.container,
                    deviceController,
                    projectInfo);
                robotInfoDatas.Add(data);
            }

            return robotInfoDatas;
        }
    }
}
