/*
 * Declares file and directory operations as a WCF contract: create, delete, move, existence
 * checks, listings, file info, upload and download. Every operation may fault with MessageInfo
 * detail. The async interface keeps the name IFileHandlingService and adds Begin/End pairs only
 * for DownloadFile and UploadFile.
 */
namespace BelneVel.Contracts.FileHandling
{
  using System;
  using System.ServiceModel;

  using CoreUtil.ExceptionHandling;

  using Security;

  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IFileHandlingService : IRolesService
  {
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void CreateDirectory(CreateDirectoryRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void DeleteFile(DeleteRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void DeleteDirectory(DeleteRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    DownloadFileResult DownloadFile(DownloadFileRequest request);
    /// <summary>
    /// Shares its request and result types with DownloadFile, so the two differ only in which
    /// operation the service runs.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    DownloadFileResult DownloadSystemFile(DownloadFileRequest request);
    /// <summary>
    /// FileExists and DirectoryExists share ExistsRequest and ExistsResult; the operation chosen
    /// decides what kind of entry is checked.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ExistsResult FileExists(ExistsRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ExistsResult DirectoryExists(ExistsRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    GetDirectoriesResult GetDirectories(GetDirectoriesRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    GetFileInfosResult GetFileInfos(GetFileInfosRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    GetFilesResult GetFiles(GetFilesRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void MoveDirectory(MoveRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void MoveFile(MoveRequest request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    void UploadFile(UploadFileRequest request);
  }

  [ServiceContract(Name = "IFileHandlingService",
    Namespace = "BelneVel.Contracts")]
  public interface IAsyncFileHandlingService : IFileHandlingService
  {
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginDownloadFile(DownloadFileRequest request,
      AsyncCallback callback, object asyncState);

    DownloadFileResult EndDownloadFile(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginUploadFile(UploadFileRequest request,
      AsyncCallback callback, object asyncState);

    /// <summary>
    /// Must be called with the IAsyncResult from BeginUploadFile to finish the call; any fault from
    /// the upload is raised here.
    /// </summary>
    void EndUploadFile(IAsyncResult result);
  }
}
