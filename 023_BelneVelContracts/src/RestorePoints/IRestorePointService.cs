namespace BelneVel.Contracts.RestorePoints
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// The interface IRestorePointService. It contains all methods for managing restorepoints on industrial PCs.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts")]
    public interface IRestorePointService : Security.IRolesService
    {
        /// <summary>
        /// Prepares a restorepoint with the specified ID.
        /// </summary>
        /// <param name="request">The request containing the RestorePointId.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        RestorePointResult PrepareRestorePoint(PrepareRestorePointRequest request);

        /// <summary>
        /// Commits prepared restorepoint with the specified ID.
        /// </summary>
        /// <param name="request">The request containing the RestorePointId.</param>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        RestorePointResult CommitRestorePoint(RestorePointRequest request);

        /// <summary>
        /// Gets the restorepoints form the controller matching the specified filter.
        /// </summary>
        /// <param name="request">The request containing the filter criteria.</param>
        /// <returns>An object of type GetRestorePointsResult containing a list of restorepoints.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        GetRestorePointsResult GetRestorePoints(GetRestorePointsRequest request);

        /// <summary>
        /// Deletes the restorepoint with the specified RestorePointId.
        /// </summary>
        /// <param name="request">The request containing the info which restorepoint should be deleted.</param>
        /// <returns>An object of type DeleteRestorePointResult containing the passed restorepoint id and a flag whether the deletion was successful or not.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error, if the specified restorepoint is not available or
        /// in case of an invalid restorepoint id.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        DeleteRestorePointResult DeleteRestorePoint(RestorePointRequest request);

        /// <summary>
        /// Restores the state of the selected RestorePoint.
        /// </summary>
        /// <param name="request">The request containing the info which restorepoint should be restored.</param>
        /// <returns>An object of type RestoreRestorePointResult containing the passed RestorePoint id and a flag whether the restore was successful or not.</returns>
        /// <exception type="MessageInfo">Faulted in case of an internal error, if the specified restorepoint is not available or
        /// in case of an invalid restorepoint id.</exception>
        [OperationContract]
        [FaultContract(typeof(BelneVel.CoreUtil.ExceptionHandling.MessageInfo))]
        RestoreRestorePointResult RestoreRestorePoint(RestorePointRequest request);
    }

    /// <summary>
    /// Extended IRestorePointService containing asynchronous versions of the methods.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts", Name = "IRestorePointService")]
    public interface IAsyncRestorePointService : IRestorePointService
    {
        /// <inheritdoc cref="IRestorePointService.PrepareRestorePoint" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPrepareRestorePoint(PrepareRestorePointRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IRestorePointService.PrepareRestorePoint" />
        RestorePointResult EndPrepareRestorePoint(IAsyncResult result);

        /// <inheritdoc cref="IRestorePointService.CommitRestorePoint" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCommitRestorePoint(RestorePointRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IRestorePointService.CommitRestorePoint" />
        RestorePointResult EndCommitRestorePoint(IAsyncResult result);

        /// <inheritdoc cref="IRestorePointService.GetRestorePoints" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRestorePoints(GetRestorePointsRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IRestorePointService.GetRestorePoints" />
        GetRestorePointsResult EndGetRestorePoints(IAsyncResult result);

        /// <inheritdoc cref="IRestorePointService.DeleteRestorePoint" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteRestorePoint(RestorePointRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IRestorePointService.DeleteRestorePoint" />
        DeleteRestorePointResult EndDeleteRestorePoint(IAsyncResult result);

        /// <inheritdoc cref="IRestorePointService.RestoreRestorePoint" />
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRestoreRestorePoint(RestorePointRequest request, AsyncCallback callback, object asyncState);

        /// <inheritdoc cref="IRestorePointService.RestoreRestorePoint" />
        RestoreRestorePointResult EndRestoreRestorePoint(IAsyncResult result);
    }

    /// <summary>
    /// Filter which should be used for filtering the restorepoint history.
    /// </summary>
    [Flags]
    public enum RestorePointFilter
    {
        /// <summary>
        /// Each single state takes its own bit so that the states can be combined with bitwise OR
        /// and tested with a mask.
        /// </summary>
        Prepared = 0x01,
        /// <summary>
        /// The second state uses the next bit, 0x02, so that it never overlaps Prepared when both
        /// are tested together.
        /// </summary>
        Commited = 0x02,
        /// <summary>
        /// All is Prepared | Commited, 0x01 | 0x02 = 0x03, so it matches both states; a new state
        /// needs the next free bit, 0x04, and All would then have to include that bit as well.
        /// </summary>
        All      = 0x03
    }
}
