namespace BelneVel.Contracts.Monitoring
{
  using System.ServiceModel;
  using BelneVel.Contracts;
  using BelneVel.Contracts.Security;


  /// <summary>
  /// Message contract for subscription and unsubscription and 
  /// query to get the all data sources.
  /// </summary>
  [ServiceContract(Namespace = "BelneVel.Contracts",
    CallbackContract = typeof(INotificationCallback))]
  public interface IMonitoringService : IRolesService
  {
    /// <summary>
    /// Creates subscription for data acquisition on the server for the
    /// requested data points or logs.
    /// </summary>
    /// <returns>message containing subscription id</returns>
    [OperationContract]
    ResponseSubscription DataSubscription(RequestDataSubscription request);

    /// <summary>
    /// Gets the subscribed data points by id. 
    /// </summary>
    /// <returns>returns all datapoints that have been part in the data subscription by id</returns>
    [OperationContract]
    ResponseGetDataPoints GetDataPoints(RequestGetDataPoints request);

    /// <summary>
    /// Gets the all available sources on the server
    /// for the requested data points or logs.
    /// </summary>
    /// <returns>returns list of all data points - child elements of each datasource
    /// might be null, as they get loaded on demand</returns>
    [OperationContract]
    ResponseGetDataSources GetDataSources(RequestGetDataSources request);

    /// <summary>
    /// Creates log subscription for data acquisition on the server for the
    /// requested log.
    /// </summary>
    [OperationContract]
    ResponseSubscription LogSubscription(RequestLogSubscription request);

    /// <summary>
    /// Request to read data-points from the device - i.e. data can be synchronously
    /// requested by clients
    /// </summary>
    [OperationContract]
    ResponseReadData ReadData(RequestReadData request);

    /// <summary>
    /// Request to read log-messages
    /// </summary>
    [OperationContract]
    ResponseReadLogMessages ReadLogMessages(RequestReadLogMessages request);

    /// <summary>
    /// Gets all available log sources from the server.
    /// </summary>
    /// <returns>returns list of all log sources - child elements of each source
    /// might be null, as they get loaded on demand</returns>
    [OperationContract]
    ResponseGetLogSources GetLogSources(RequestGetLogSources request);

    /// <summary>
    /// Cancels the subscription for data acquisition on the server for
    /// the requested data points or log by the unique subscription id.
    /// </summary>
    [OperationContract(IsOneWay = false, IsTerminating = false)]
    void Unsubscribe(RequestCancellation request);
  }
}
