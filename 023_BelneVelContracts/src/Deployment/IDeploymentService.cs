/*
 * Declares deployment operations on projects and packages as a WCF contract: download, upload,
 * delete, copy, property changes and a query for the active project's external file paths. Every
 * operation may fault with MessageInfo detail. The async interface shares the contract name and
 * adds Begin/End pairs for five operations, leaving SetPackageState, DeletePackage and
 * GetActiveProjectExternalFilePaths synchronous only.
 */
namespace BelneVel.Contracts.Deployment
{
  using System;
  using System.ServiceModel;

  using CoreUtil.ExceptionHandling;

  using Security;

  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IDeploymentService : IRolesService
  {
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    DownloadProjectResult DownloadProject(DownloadProjectRequest request);
    /// <summary>
    /// Marked Obsolete, so callers compiling against it get a warning, yet it stays an
    /// OperationContract and can still be called on the wire.
    /// </summary>
    [OperationContract]
    [Obsolete]
    [FaultContract(typeof(MessageInfo))]
    void SetPackageState(RequestSetPackageState request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void UploadPackage(UploadPackageRequest request);
    [OperationContract]
    [Obsolete]
    [FaultContract(typeof(MessageInfo))]
    void DeletePackage(RequestDeletePackage request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void DeleteProject(RequestDeleteProject request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    SetProjectPropertiesResult SetProjectProperties(RequestSetProjectProperties request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    CopyProjectResult CopyProject(RequestCopyProject request);
    /// <summary>
    /// Takes no parameters, so nothing from the caller selects which paths are returned.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ProjectFilePathsResult GetActiveProjectExternalFilePaths();
  }

  [ServiceContract(Namespace = "BelneVel.Contracts",
                   Name = "IDeploymentService")]
  public interface IAsyncDeploymentService : IDeploymentService
  {
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginDownloadProject(DownloadProjectRequest request,
      AsyncCallback callback, object asyncState);

    DownloadProjectResult EndDownloadProject(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginUploadPackage(UploadPackageRequest request,
      AsyncCallback callback, object asyncState);

    /// <summary>
    /// A void End method must still be called with the IAsyncResult from BeginUploadPackage to
    /// complete the call and surface any fault.
    /// </summary>
    void EndUploadPackage(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginDeleteProject(RequestDeleteProject request,
      AsyncCallback callback, object asyncState);

    void EndDeleteProject(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginSetProjectProperties(RequestSetProjectProperties request,
      AsyncCallback callback, object asyncState);

    SetProjectPropertiesResult EndSetProjectProperties(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginCopyProject(RequestCopyProject request,
      AsyncCallback callback, object asyncState);

    CopyProjectResult EndCopyProject(IAsyncResult result);
  }
}
