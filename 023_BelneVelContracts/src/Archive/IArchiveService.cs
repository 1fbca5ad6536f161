/*
 * Declares the archive operations as a WCF contract: a synchronous interface for creating,
 * downloading, restoring, uploading and configuring archives, and an asynchronous variant that
 * adds Begin/End pairs for the two create operations under the same contract name, so both client
 * shapes talk to one service.
 */
namespace BelneVel.Contracts.Archive
{
  using System;
  using System.ServiceModel;

  using Security;

  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IArchiveService : IRolesService
  {
    [OperationContract]
    CreateAndDownloadResult CreateAndDownload(CreateAndDownloadRequest request);
    [OperationContract]
    CreateResult Create(CreateRequest request);
    [OperationContract]
    GetConfigurationsResult GetConfigurations(GetConfigurationsRequest request);
    [OperationContract]
    void AddConfigurations(AddConfigurationsRequest request);
    [OperationContract]
    void DeleteConfigurations(DeleteConfigurationsRequest request);
    [OperationContract]
    RestoreResult Restore(RestoreRequest request);
    [OperationContract]
    UploadAndRestoreResult UploadAndRestore(UploadAndRestoreRequest request);
  }

  /// <summary>
  /// Name matches the synchronous contract, so both interfaces describe one wire contract.
  /// </summary>
  [ServiceContract(Name = "IArchiveService",
    Namespace = "BelneVel.Contracts")]
  public interface IAsyncArchiveService : IArchiveService
  {
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginCreateAndDownload(CreateAndDownloadRequest request, AsyncCallback callback, object asyncState);

    /// <summary>
    /// End methods carry no OperationContract; WCF pairs each with its Begin method by name.
    /// </summary>
    CreateAndDownloadResult EndCreateAndDownload(IAsyncResult asyncResult);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginCreate(CreateRequest request, AsyncCallback callback, object asyncState);

    CreateResult EndCreate(IAsyncResult asyncResult);
  }
}
