namespace BelneVel.Contracts.Activation
{
  using System.ServiceModel;

  using CoreUtil.ExceptionHandling;

  using Security;


  /// <summary>
  /// Service interface for activation of packages.
  /// </summary>
  [ServiceContract(Namespace = "BelneVel.Contracts",
    SessionMode = SessionMode.Required,
    CallbackContract = typeof(IActivationServiceCallback))]
  public interface IPackageActivationService : IRolesService
  {
    /// <summary>
    /// Activates all read packages at once thus making it visible to the system.
    /// </summary>
    [OperationContract(IsInitiating = false, IsTerminating = false)]
    [FaultContract(typeof(MessageInfo))]
    void Activation();

    /// <summary>
    /// Call this to accept activation of read packages.
    /// </summary>
    [OperationContract(IsInitiating = false, IsTerminating = false)]
    [FaultContract(typeof(MessageInfo))]
    void Commit();

    /// <summary>
    /// Uninstalls packages specified by packageIds from the controller.
    /// </summary>
    /// <param name="request">Contains packageIds of packages to uninstall from the controller.</param>
    [OperationContract(IsInitiating = false, IsTerminating = false)]
    [FaultContract(typeof(MessageInfo))]
    void Installation(RequestInstallation request);

    /// <summary>
    /// Call this to send packages to the controller. All packages are returned supplied with type information.
    /// </summary>
    /// <returns>Returns a set of packages identified by packageIds.</returns>
    [OperationContract(IsInitiating = true, IsTerminating = false)]
    [FaultContract(typeof(MessageInfo))]
    RespondPreInstallation PrepareInstallation(RequestPreInstallation message);

    /// <summary>
    /// Call this to discard the loaded read packages.
    /// </summary>
    [OperationContract(IsInitiating = false, IsTerminating = false)]
    [FaultContract(typeof(MessageInfo))]
    void Rollback();

    /// <summary>
    /// Gets the current activation state and terminates session.
    /// </summary>
    /// <returns>Returns the activation state.</returns>
    [OperationContract(IsInitiating = false, IsTerminating = true)]
    [FaultContract(typeof(MessageInfo))]
    ResponseActivationState GetActivationState();

    /// <summary>
    /// Gets the activation state and the current activation if an activation is in progress and starts a session,
    /// so that a callback can be registered (with <see cref="ActivationServiceMessages.RegisterForCallback"/>) for
    /// receiving status changes during the current activation.
    /// </summary>
    /// <returns>Returns the activation state and - if available - the current activation.</returns>
    [OperationContract(IsInitiating = true, IsTerminating = true)]
    [FaultContract(typeof(MessageInfo))]
    ResponseRunnningActivation GetActiveActivation();
  }
}
