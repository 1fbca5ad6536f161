/*
 * Declares a sessionful WCF duplex contract for user access. Clients hold a session, query or
 * request the Spoc state, run remote operation through start, operate and stop calls, and receive
 * Spoc state changes on IUserAccessServiceCallback. Every operation reports faults as MessageInfo.
 */
using BelneVel.Contracts.Security;
using BelneVel.CoreUtil.ExceptionHandling;
using System.ServiceModel;

namespace BelneVel.Contracts.UserAccess
{
    /// <summary>
    /// The UserAccess service contract.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts", CallbackContract = typeof(IUserAccessServiceCallback), SessionMode = SessionMode.Required)]
    public interface IUserAccessService : IRolesService
    {
        /// <summary>
        /// RequestSpoc cannot open a session, so the client must first call an initiating operation
        /// such as Connect.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(MessageInfo))]
        RequestSpocResult RequestSpoc(RequestSpocRequest request);

        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        GetSpocStateInfoResult GetSpocStateInfo();

        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        HasSpocResult HasSpoc(HasSpocRequest request);

        /// <summary>
        /// Connect starts the session that SessionMode.Required demands.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(MessageInfo))]
        void Connect();

        /// <summary>
        /// Disconnect closes the session, so no call may follow it on that channel, and it cannot
        /// be the first call either.
        /// </summary>
        [OperationContract(IsInitiating = false, IsTerminating = true)]
        [FaultContract(typeof(MessageInfo))]
        void Disconnect();

        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        void StartRemoteOperating(StartRemoteOperatingRequest request);

        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        void Operate(OperateRequest request);

        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        void StopRemoteOperating(StopRemoteOperatingRequest request);
        
        [OperationContract]
        [FaultContract(typeof(MessageInfo))]
        PingResult Ping();
    }

    public interface IUserAccessServiceCallback
    {
        /// <summary>
        /// Being two-way, the service waits for the client's handler to return.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        void OnSpocStateChanged(SpocStateNotification stateNotification);
    }
}
