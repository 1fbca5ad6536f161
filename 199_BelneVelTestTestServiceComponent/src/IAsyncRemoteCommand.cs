/*
 * WCF contract that keeps the contract name IRemoteCommand and adds Begin/End asynchronous pairs
 * for executing commands and listing their names.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[ServiceContract(Name = "IRemoteCommand")]
public interface IAsyncRemoteCommand : IRemoteCommand
{
  [OperationContract(AsyncPattern = true)]
  IAsyncResult BeginExcecuteCommand(string commandName, object[] parameters, AsyncCallback callback, object state);

  [OperationContract(AsyncPattern = true)]
  IAsyncResult BeginGetCommandNames(AsyncCallback callback, object state);

  /// <summary>
  /// End methods carry no attribute, because WCF pairs each one with its Begin operation and passes
  /// it that call's IAsyncResult.
  /// </summary>
  bool EndExcecuteCommand(IAsyncResult result);

  IEnumerable<string> EndGetCommandNames(IAsyncResult result);
}
