/*
 * Declares the duplex, session-bound WCF contract for package activation, as a Begin/End async
 * interface that also inherits IPackageActivationService and IRolesService, plus the callback the
 * service uses to push progress to the client. Each Begin operation pairs with the End method of
 * the same suffix, which takes back the IAsyncResult that Begin returned. The End methods carry no
 * OperationContract because WCF's AsyncPattern maps them from their Begin partner.
 */
#region Using directives

using System;
using System.ServiceModel;
using BelneVel.Contracts.Security;

#endregion

namespace BelneVel.Contracts.Activation
{
    #region Service callbacks

    /// <summary>
    /// Client-side callback contract through which the service pushes ReportActivationState
    /// messages during an activation.
    /// </summary>
    public interface IActivationServiceCallback
    {
        /// <summary>
        /// One-way, so the service does not wait for the client to handle the report, and no
        /// transaction may flow with it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [TransactionFlow(TransactionFlowOption.NotAllowed)]
        void ActivationState(ReportActivationState message);
    }

    #endregion

    #region Service definition

    /// <summary>
    /// The wire name stays IPackageActivationService although the CLR interface has another name;
    /// the binding must support sessions and duplex callbacks.
    /// </summary>
    [ServiceContract(Namespace = "BelneVel.Contracts",
        Name = "IPackageActivationService", SessionMode = SessionMode.Required, CallbackContract = typeof(IActivationServiceCallback))]
    public interface IAsyncPackageActivationService : IPackageActivationService, IRolesService
    {
        /// <summary>
        /// Each Begin call must be completed by the matching End call with the IAsyncResult it
        /// returned.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginActivation(AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginCommit(AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginInstallation(RequestInstallation request, AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPrepareInstallation(RequestPreInstallation request, AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRollback(AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetActivationState(AsyncCallback callback, object asyncState);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetActiveActivation(AsyncCallback callback, object asyncState);

        /// <summary>
        /// Completes BeginGetActivationState and returns its state, project and log.
        /// </summary>
        ResponseActivationState EndGetActivationState(IAsyncResult result);

        void EndActivation(IAsyncResult result);

        void EndCommit(IAsyncResult result);

        void EndInstallation(IAsyncResult result);

        RespondPreInstallation EndPrepareInstallation(IAsyncResult result);

        void EndRollback(IAsyncResult result);

        /// <summary>
        /// Completes BeginGetActiveActivation and reports whether an activation is running.
        /// </summary>
        ResponseRunnningActivation EndGetActiveActivation(IAsyncResult result);
    }
    #endregion
}
