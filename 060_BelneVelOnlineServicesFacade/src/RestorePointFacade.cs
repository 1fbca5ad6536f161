using BelneVel.Contracts.RestorePoints;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    ///  Use this facade to access restore point functionality provided by KSS.
    /// </summary>
    public class RestorePointFacade : StreamedFacadeBase<IAsyncRestorePointService>, IRestorePointFacade
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="RestorePointFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        public RestorePointFacade(DeviceInfo target)
            : this(target, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestorePointFacade"/> class.
        /// </summary>
        /// <param name="target">The <see cref="DeviceInfo"/> object which describes the target end point.</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RestorePointFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestorePointFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The address of the controller, eg "172.31.1.14" or "acontroller.acompany.example" etc..</param>
        public RestorePointFacade(string targetAddress)
            : this(targetAddress, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestorePointFacade"/> class.
        /// </summary>
        /// <param name="targetAddress">The address of the controller, eg "172.31.1.14" or "acontroller.acompany.example" etc..</param>
        /// <param name="credentialProvider">The user credential provider.</param>
        public RestorePointFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo() { BaseAddress = targetAddress }, credentialProvider)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestorePointFacade"/> class.
        /// The controller to which this facade connects will be the one specified through ControllerList.InstallPath.
        /// If ControllerList.InstallPath does not contain a value, "127.0.0.1" will be used as controller address.
        /// </summary>
        public RestorePointFacade()
        { }


        /// <summary>
        /// All prepared restore points.
        /// </summary>
        /// <returns>All prepared restore points.</returns>
        public RestorePoint[] GetPreparedRestorePoints()
        {
            // Same service operation as GetRestorePoints; only the Prepared filter differs, so
            // this returns the prepared point, not the committed ones.
            return ExecuteRequest(p => p.GetRestorePoints(new GetRestorePointsRequest(RestorePointFilter.Prepared)), "GetPreparedRestorePoints").RestorePoints;
        }

        /// <summary>
        /// Prepares a restore point.
        /// There can exist at most one restore point in prepared state.
        /// </summary>
        /// <returns>The prepared restore point.</returns>
        /// <exception cref="BelneVel.OnlineServicesFacade.OnlineServiceFaultException">Thrown when creation of restore point fails.</exception>
        public RestorePoint PrepareRestorePoint()
        {
            // The returned instance is what CommitRestorePoint expects. The doc comment allows at
            // most one prepared point at a time.
            return ExecuteRequest(p => p.PrepareRestorePoint(new PrepareRestorePointRequest()), "PrepareRestorePoint").RestorePoint;
        }

        /// <summary>
        /// Create a restore point and save it.
        /// This method is a convenience method which executes following command.
        /// <code>
        ///     RestorePoint rp = facade.PrepareRestorePoint();
        ///     rp = facade.CommitRestorePoint(rp);
        /// </code>
        /// </summary>
        /// <returns>The created restore point.</returns>
        /// <exception cref="BelneVel.OnlineServicesFacade.OnlineServiceFaultException">Thrown when creation of restore point fails.</exception>
        public RestorePoint CreateRestorePoint()
        {
            // These are two separate remote calls with no rollback. If the commit throws, the
            // prepared point stays prepared and is still listed by GetPreparedRestorePoints.
            RestorePoint rp = PrepareRestorePoint();
            // Returns the server's committed instance, not the prepared one passed in.
            return CommitRestorePoint(rp);
        }

        /// <summary>
        /// Deletes a restore point.
        /// </summary>
        /// <param name="restorePoint">The restore point to delete.</param>
        /// <exception cref="BelneVel.OnlineServicesFacade.OnlineServiceFaultException">Thrown when older restore point could not be deleted.</exception>
        public void DeleteRestorePoint(RestorePoint restorePoint)
        {
            // The response is not read; failures surface only as exceptions from ExecuteRequest.
            ExecuteRequest(p => p.DeleteRestorePoint(new RestorePointRequest() { RestorePoint = restorePoint }), "DeleteRestorePoint");
        }

        /// <summary>
        /// All committed restore points.
        /// </summary>
        /// <returns>All committed restore points.</returns>
        public RestorePoint[] GetRestorePoints()
        {
            return ExecuteRequest(p => p.GetRestorePoints(new GetRestorePointsRequest()), "GetRestorePoints").RestorePoints;
        }

        /// <summary>
        /// Restores a restore point.
        /// This will restart the KSS software.
        /// </summary>
        /// <param name="restorePoint">The restore point to be restored.</param>
        /// <exception cref="BelneVel.OnlineServicesFacade.OnlineServiceFaultException">Thrown when restore of restore point fails.</exception>
        public void RestoreRestorePoint(RestorePoint restorePoint)
        {
            // The response is not read. According to the doc comment, the controller software
            // restarts as a result of this call.
            ExecuteRequest(p => p.RestoreRestorePoint(new RestorePointRequest() { RestorePoint = restorePoint }), "RestoreRestorePoint");
        }

        /// <summary>
        /// Commits a restore point.
        /// </summary>
        /// <param name="restorePoint">The restore point to be committed.</param>
        /// <returns>The committed restore point.</returns>
        /// <exception cref="BelneVel.OnlineServicesFacade.OnlineServiceFaultException">Thrown when committing of restore point fails.</exception>
        public RestorePoint CommitRestorePoint(RestorePoint restorePoint)
        {
            // Callers should keep the returned restore point rather than the argument, as
            // CreateRestorePoint does.
            return ExecuteRequest(p => p.CommitRestorePoint(new RestorePointRequest() { RestorePoint = restorePoint }), "CommitRestorePoint").RestorePoint;
        }

        #region overrides

        /// <summary>
        /// Gets the required end point name.
        /// </summary>
        /// <returns>The required end point name.</returns>
        protected override string GetEndPointName()
        {
            // Must match the endpoint name the controller exposes for this service.
            return "RestorePoints";
        }

        /// <summary>
        /// Gets the proxy settings.
        /// </summary>
        protected override ProxySettings GetProxySettings()
        {
            // Streaming settings to match the streamed base class, instead of the default proxy
            // settings.
            return ProxySettings.ForStreaming();
        }

        #endregion
    }
}
