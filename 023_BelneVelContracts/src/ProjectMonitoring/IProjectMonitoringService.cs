namespace BelneVel.Contracts.ProjectMonitoring
{
    using BelneVel.Contracts.DeviceInfoService;
    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the Callback interface that is called by the ProjectMonitoringService.
    /// </summary>
    public interface IProjectMonitoringServiceCallback
    {
        /// <summary>
        /// Gets called periodically to check the validity of the connection.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void KeepAlive();

        /// <summary>
        /// Gets called when a project has been prepared (Internal related to PrepareProject()) and ready to switch to workcell.
        /// </summary>
        /// <param name="response">The response parameter can be easily deserialized into ResponseProjectPreparing.</param>
        /// <seealso cref="ResponseProjectPreparing"/>
        [OperationContract(IsOneWay = true)]
        void EndProjectPreparing(ResponseProjectPreparing response);
    }

    /// <summary>
    /// Defines a Service for asynchronously monitoring  LANDALIA project installations. It is a duplex service, i.e.
    /// the responses like "project finished" are provided via the <see cref="IProjectMonitoringServiceCallback"/>.
    /// </summary>
    [ServiceContractAttribute(Namespace = "BelneVel.Contracts", CallbackContract = typeof(IProjectMonitoringServiceCallback))]
    public interface IProjectMonitoringService
    {
        /// <summary>
        /// Informs the caller that a project has been successfully installed. But only those
        /// related to the project monitoring service.
        /// </summary>
        /// <param name="project">The project that was installed.</param>
        /// <param name="projectState">The project state that was achieved. Usually this is Prepare, but if
        /// RCS files have been included, it may also be Activate.</param>
        [OperationContract(IsOneWay = false)]
        void ProjectInstalled(ProjectInfo project, ProjectState projectState);

        /// <summary>
        /// Informs the caller that a project has been successfully prepared. But only those
        /// related to the project monitoring service.
        /// </summary>
        /// <param name="project">The project that was prepared.</param>
        /// <param name="projectState">The project state that was achieved.</param>
        [OperationContract(IsOneWay = false)]
        void ProjectPrepared(ProjectInfo project, ProjectState projectState);

        /// <summary>
        /// Informs the caller that a project has been successfully activated. But only those
        /// related to the project monitoring service.
        /// </summary>
        /// <param name="project">The project that was activated.</param>
        /// <param name="projectState">The project state that was achieved.</param>
        /// <remarks>All RCS files contained in the project have been activated successfully.</remarks>
        [OperationContract(IsOneWay = false)]
        void ProjectActivated(ProjectInfo project, ProjectState projectState);

        /// <summary>
        /// Informs the caller about the progress regarding the project activation. But only those
        /// related to the project monitoring service.
        /// </summary>
        /// <param name="progress">The progress of the Activation</param>
        /// <param name="project">The project that is currently activated.</param>
        /// <param name="state">The state that is currently activated.</param>
        /// <remarks>This provides fine grained information about current activation tasks.</remarks>
        [OperationContract(IsOneWay = false)]
        void ActivationProgress(ProgressInfo progress, ProjectInfo project, ProjectState state);

        /// <summary>
        /// Informs the Service that the current project is about to be deactivated subsequently to a "BeforeProjectDownload" event.
        /// </summary>
        /// <param name="project">The project that is being deactivated.</param>
        /// <remarks>This method should be executed before the current project is deactivated in case that project monitoring
        /// is wanted. That deactivation ends the ProjectMonitoring.</remarks>
        [OperationContract(IsOneWay = false)]
        void BeforeProjectDownload(ProjectInfo project);

        /// <summary>
        /// Triggers the preparation of the requested project.
        /// When the project is prepared, <see cref="IProjectMonitoringServiceCallback.EndProjectPreparing"/> is called.
        /// </summary>
        /// <param name="request">The request describing the project that is supposed to be prepared.</param>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        void AsyncProjectPreparing(RequestProjectPreparing request);

        /// <summary>
        /// This method requests a reinitialization of a specified type on the robot
        /// controller.
        /// </summary>
        /// <param name="reinitData">Indicates the type of the requested reinit action.</param>
        /// <remarks>
        /// The following usage of reinit types is allowed:
        /// <list type="bullet">
        /// <item>Reinits.LandaliaXmlResources: IndustryKF to reinit the ResourceManager.</item>
        /// <item>Reinits.LandaliaInlineForm: UPS to reinit its LANDALIA resources.</item>
        /// <item>Reinits.Config: WorkCellManager to reinit its configuration of the workcell.</item>
        /// <item>Any of the above reinit flags can be combined</item>
        /// </list>
        /// </remarks>
        [OperationContract(IsOneWay = true)]
        void Reinit(ReinitData reinitData);

    }

    /// <summary>
    /// Provides the kind of reinits.
    /// </summary>
    [DataContract]
    [Flags]
    public enum Reinits
    {
        /// <summary>
        /// No reinit.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// IndustryKF to reinit the ResourceManager.
        /// </summary>
        [EnumMember]
        LandaliaXmlResources = 0x02,
        
        /// <summary>
        /// WorkCellManager to reinit its configuration of the workcell.
        /// </summary>
        [EnumMember]
        Config = 0x04,
        
        /// <summary>
        /// UPS to reinit its LANDALIA resources.
        /// </summary>
        [EnumMember]
        LandaliaInlineForm = 0x8,

        [EnumMember]
        InitKRC = 0x10,

        [EnumMember]
        InitKOP = 0x20
    }

}
