namespace BelneVel.Contracts.Monitoring
{
  using System.Collections.Generic;
  using System.ServiceModel;

  using BelneVel.Contracts;
  using BelneVel.Contracts.Monitoring;
  using BelneVel.Contracts.Security;
  using BelneVel.CoreUtil.ExceptionHandling;

  /// <summary>
  /// Service interface to monitor runtime display messages
  /// </summary>
  [ServiceContract(
      Namespace = "BelneVel.Contracts",
      SessionMode = SessionMode.Required,
      CallbackContract = typeof(IRuntimeMessageWindowServiceCallback))]
  public interface IRuntimeMessageWindowService : IRolesService
  {
    /// <summary>
    /// Gets the current messages
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    IList<RuntimeDisplayMessage> GetMessages();

    /// <summary>
    /// Checks whether the service is running
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    bool Ping();

    /// <summary>
    /// Subscribes for message changes
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void SubscribeForMessageChanges();

    /// <summary>
    /// Unsubscribes from message changes
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void UnsubscribeFromMessageChanges();
  }
}
