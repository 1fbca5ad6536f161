/*
 * Declares WCF contracts for reading and setting device information, package states and projects,
 * each operation able to fault with MessageInfo detail; a separate contract selects the current
 * project.
 */
namespace BelneVel.Contracts.DeviceInfoService
{
  using System.ServiceModel;

  using CoreUtil.ExceptionHandling;

  using Security;


  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IDeviceInfoService : IRolesService
  {
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ResponseGetDeviceInfo GetDeviceInfo();
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ResponseGetPackageStates GetPackageStates();
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ResponseGetProjects GetProjects();
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void SetDeviceInfo(RequestSetDeviceInfo request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void SetDeviceProperties(RequestSetDeviceProperties request);
  }

  /// <summary>
  /// Unlike IDeviceInfoService this contract does not derive from IRolesService, so it brings no
  /// inherited operations.
  /// </summary>
  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IProjectInfoService
  {
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void SetCurrentProject(RequestSetCurrentProject request);
  }
}
