/*
 * Callback contract of the monitoring service; both operations are one-way, so the server sends
 * data and log notifications without awaiting a reply.
 */
namespace BelneVel.Contracts.Monitoring
{
  using System.ServiceModel;

  [ServiceContract]
  public interface INotificationCallback
  {
    [OperationContract(IsOneWay = true)]
    void DataNotification(DataNotification data);

    [OperationContract(IsOneWay = true)]
    void LogNotification(LogNotification logData);
  }
}
