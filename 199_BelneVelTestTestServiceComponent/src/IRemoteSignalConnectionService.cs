/*
 * WCF contract for signal wiring. It manages a DTM catalog and connects a source signal to a
 * destination signal, each named by adapter, group and signal name. It also edits, groups and
 * swaps signals, queries a signal's data type and direction, and exports the configuration as XML.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[ServiceContract]
public interface IRemoteSignalConnectionService
{
  /// <summary>
  /// A catalog entry can be added in two ways: by COM class Guid here, or by ProgId string in the
  /// next operation.
  /// </summary>
  [OperationContract]
  void AddDtmToCatalogByClassId(Guid classId);

  [OperationContract]
  void AddDtmToCatalogByProgId(string progId);

  [OperationContract]
  void CleanDtmCatalog();

  /// <summary>
  /// Each end of the connection is addressed by the same three-part key of adapter, group and
  /// signal name.
  /// </summary>
  [OperationContract]
  bool Connect(string sourceAdapterName, string sourceGroupName, string sourceSiganlName,
    string destinationAdapterName, string destinationGroupName, string destinationSignalName);

  /// <summary>
  /// WCF does not allow two operations with the same name, so each EditAnalogKrcSignal overload
  /// gets its own Name, and clients see EditAnalogKrcSignal1, EditAnalogKrcSignal2 and
  /// EditAnalogKrcSignal3.
  /// </summary>
  [OperationContract(Name = "EditAnalogKrcSignal1")]
  bool EditAnalogKrcSignal(string groupName, string signalName, ulong calibrationFactor, string dataType);

  [OperationContract(Name = "EditAnalogKrcSignal2")]
  bool EditAnalogKrcSignal(string groupName, string signalName, string dataType);

  [OperationContract(Name = "EditAnalogKrcSignal3")]
  bool EditAnalogKrcSignal(string groupName, string signalName, ulong calibrationFactor);

  [OperationContract]
  bool EditFdtSignal(string groupName, string origianlSignalName, string signalName, int bitOffet, int bitLength,
    string signType);

  [OperationContract]
  void ExportXmlConfiguration(string pathToExport);

  [OperationContract]
  string FindSignal(string adapterName, string groupName, string signalName);

  [OperationContract]
  string GetSignalDataType(string adapterName, string groupName, string signalName);

  [OperationContract]
  string GetSignalDirection(string adapterName, string groupName, string signalName);

  /// <summary>
  /// signalNames travels as a serialized collection, and it is combined with one dataType for the
  /// whole group.
  /// </summary>
  [OperationContract]
  string GroupSignals(string adapterName, string groupName, List<string> signalNames, string dataType);

  [OperationContract]
  bool SwappFdtSignal(string groupName, string originalSignalName, int bytes);

  [OperationContract]
  void UpdateDtmCatalog();
}
