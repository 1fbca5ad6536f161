/*
 * WCF contract for reading project state: solution name, cell and FDT trees, the active
 * controller, an external file checksum as bytes, and a timed wait for the active controller to
 * change.
 */
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[ServiceContract]
public interface IRemoteProjectInfoService
{
  [OperationContract]
  ControllerInfo GetActiveDeviceController();

  [OperationContract]
  CellInfo GetCellInfo();

  [OperationContract]
  byte[] GetExternalFileChecksum(string controllerName, string filePath);

  [OperationContract]
  FdtInfo GetFdtInfo();

  [OperationContract]
  string GetSolutionName();

  [OperationContract]
  bool HasActiveController();

  [OperationContract]
  bool WaitForActiveDeviceControllerChanged(int timeoutInMilliseconds);
}
