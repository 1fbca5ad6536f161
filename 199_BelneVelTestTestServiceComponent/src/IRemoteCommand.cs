/*
 * WCF contract for running named commands with loose parameters, listing command names, running a
 * script string, and reading or setting a dirty flag.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[ServiceContract]
public interface IRemoteCommand
{
  /// <summary>
  /// Values in the object array must be types that the WCF serializer knows.
  /// </summary>
  [OperationContract]
  bool ExcecuteCommand(string commandName, params object[] parameters);

  [OperationContract]
  bool ExcecuteCommandThreadSafe(string commandName, params object[] parameters);

  [OperationContract]
  IEnumerable<string> GetCommandNames();

  [OperationContract]
  bool IsDirty();

  [OperationContract]
  void MakeDirty();

  [OperationContract]
  string ExecuteScript(string script);
}
