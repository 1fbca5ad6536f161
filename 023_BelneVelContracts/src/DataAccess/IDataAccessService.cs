/*
 * Declares reading and writing of data as a WCF contract whose operations may return faults
 * carrying MessageInfo detail; the async variant keeps the contract name and adds Begin/End pairs
 * for both operations.
 */
namespace BelneVel.Contracts.DataAccess
{
  using System;
  using System.ServiceModel;

  using CoreUtil.ExceptionHandling;

  using Security;


  [ServiceContract(Namespace = "BelneVel.Contracts")]
  public interface IDataAccessService : IRolesService
  {
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ResponseReadDataAccess Read(RequestReadDataAccess request);
    [OperationContract]
    [FaultContract(typeof(MessageInfo))]
    ResponseWriteDataAccess Write(RequestWriteDataAccess request);
  }

  [ServiceContract(Name = "IDataAccessService",
      Namespace = "BelneVel.Contracts")]
  public interface IAsyncDataAccessService : IDataAccessService
  {
    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginRead(RequestReadDataAccess request, AsyncCallback callback, object asyncState);

    /// <summary>
    /// Takes the IAsyncResult returned by BeginRead and yields its response; WCF matches it to
    /// BeginRead by name.
    /// </summary>
    ResponseReadDataAccess EndRead(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    IAsyncResult BeginWrite(RequestWriteDataAccess request, AsyncCallback callback, object asyncState);

    ResponseWriteDataAccess EndWrite(IAsyncResult result);
  }
}
