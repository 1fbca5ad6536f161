namespace BelneVel.Contracts.Monitoring
{
  using System.ServiceModel;

  /// <summary>
  /// Callback interface for <see cref="IRuntimeMessageWindowService"/>
  /// </summary>
  public interface IRuntimeMessageWindowServiceCallback
  {
    /// <summary>
    /// Notification that messages have changed
    /// </summary>
    [OperationContract]
    void OnMessagesChanged(RuntimeDisplayMessageChanges changes);
  }
}
