/*
 * Asynchronous variant of the device info contract: it keeps the name IDeviceInfoService and adds
 * a Begin/End pair for each of the five inherited operations, so a client can issue any of them
 * without blocking.
 */
namespace BelneVel.Contracts.DeviceInfoService
{
  using System;
  using System.ServiceModel;

  [ServiceContract(Namespace = "BelneVel.Contracts", Name = "IDeviceInfoService")]
  public interface IAsyncDeviceInfoService : IDeviceInfoService
  {
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginGetDeviceInfo(AsyncCallback callback, object asyncState);

    ResponseGetDeviceInfo EndGetDeviceInfo(IAsyncResult result);

    /// <summary>
    /// These Begin methods sit apart from their End methods further down; WCF pairs them by name,
    /// not by position.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginGetPackageStates(AsyncCallback callback, object asyncState);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginGetProjects(AsyncCallback callback, object asyncState);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginSetDeviceInfo(RequestSetDeviceInfo request, AsyncCallback callback, object asyncState);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginSetDeviceProperties(RequestSetDeviceProperties request, AsyncCallback callback, object asyncState);

    ResponseGetPackageStates EndGetPackageStates(IAsyncResult result);

    ResponseGetProjects EndGetProjects(IAsyncResult result);

    void EndSetDeviceInfo(IAsyncResult result);

    void EndSetDeviceProperties(IAsyncResult result);
  }
}
