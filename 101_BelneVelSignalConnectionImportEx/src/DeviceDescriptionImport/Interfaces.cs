/*
 * Declares contracts only: a filter holding an import configuration and a device description, a
 * provider that answers file-path queries for devices and referenced files, and a helper for
 * looking up, comparing, naming and connecting fieldbus and controller signals. No behavior is
 * defined here; implementers supply it.
 */
using System.Collections.Generic;
using Syritia.SignalConnection;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport.Configuration;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport
{
    public interface IDeviceDescriptionImportFilter
    {
        ImportDeviceDescriptionConfiguration Configuration { get; }

        /// <summary>
        /// Settable as well as readable, so the filter holds the description it is given.
        /// </summary>
        DeviceDescription DeviceDescription { set; get; }
    }

    public interface IDeviceDescriptionProvider
    {
        string BasePath { get; }

        /// <summary>
        /// CanOpen, GetDevices and GetReferencedFiles each take a file path.
        /// </summary>
        bool CanOpen(string filePath);
        IList<Device> GetDevices(string filePath);
        IEnumerable<ReferencedFile> GetReferencedFiles(string filePath);
        string GetTargetPath(string path);
    }
}

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    public interface IExchangeHelper
    {
        IEnumerable<IFdtSignal> GetUnhiddenSignals(IFdtTreeItem fdtTreeItem, IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals);
        /// <summary>
        /// A two-argument overload; it does not replace object.Equals(object).
        /// </summary>
        bool Equals(IFdtSignal signal1, IFdtSignal signal2);
        IList<IIOSignal> GetSignalsByProvider(ISignalConnectionService connectionService, string providerName);
        IEnumerable<IUserDefinedFdtSignal> GetOverlappingSwappedSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal);
        bool IsNameFree(IEnumerable<IFdtSignal> signals, string name);
        IEnumerable<IFdtSignal> GetFromSwappedSignalHiddenSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal);
        /// <summary>
        /// Overloaded with a ConnectedSignal form below; this form builds the path from a display
        /// path and a display name.
        /// </summary>
        string GetSignalPath(string displayPath, string displayName);
        /// <summary>
        /// Returns a two-level map keyed by strings at each level down to a ConnectableSignal.
        /// </summary>
        IDictionary<string, IDictionary<string, ConnectableSignal>> CreateSignalsDictionary(ISignalConnectionService connectionService);
        bool IsConnected(IConnection connection, ConnectableSignal fromSignal, ConnectableSignal toSignal);
        IConnection GetConnection(ConnectableSignal fromSignal, ConnectableSignal toSignal, ISignalConnectionService connectionService);
        string GetAnalogSignalName(IDeviceController controller, int index, IOType ioType);
        bool SignalIsConnected(IIOSignal signal, ISignalConnectionService connectionService);

        /// <summary>
        /// Signals are passed as pairs of a user-defined signal and its fieldbus data, the same
        /// shape GetUnhiddenSignals takes.
        /// </summary>
        IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> GetSignalsThatHideSignal(
      IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals,
      IFdtSignal signal);

        bool IsCompleteHiddenOrNot(IEnumerable<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> signals,
          IFdtSignal signal);

        /// <summary>
        /// Both group data lists under string keys; the user-defined form takes an IList, the
        /// swapped form any sequence.
        /// </summary>
        IDictionary<string, IList<UserDefinedFieldbusSignalData>> CreateUserDefinedFieldbusSignalsDictionary(IList<UserDefinedFieldbusSignalData> userDefinedFieldbusSignals);
        IDictionary<string, IList<SwappedFieldbusSignalData>> CreateSwappedFieldbusSignalDictionary(IEnumerable<SwappedFieldbusSignalData> swappedFieldbusSignals);
        IFdtSignal GetFdtSignal(IFdtTreeItem fdtTreeItem, ILandaliaProcessChannelProxy signal);
        IEnumerable<IFdtSignal> GetHiddenSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal);
        IEnumerable<IFdtSignal> GetCrossedSwappedFdtSignals(IFdtTreeItem fdtTreeItem, IUserDefinedFdtSignal signal);
        /// <summary>
        /// Addresses a signal by a 64-bit total bit offset together with its I/O type.
        /// </summary>
        IFdtSignal GetSignalByAddress(IFdtTreeItem fdtTreeItem, long totalBitOffset, IOType ioType);
        IList<IAnalogKrcSignal> GetAnalogKrcSignals(IKrcIoAdapter krcIoAdapter);
        string GetSignalPath(ConnectedSignal signal);
        string GetSignalName(IUserDefinedFdtSignal signal);
        NameLookupType GetNameLookupType(IUserDefinedFdtSignal signal);
        /// <summary>
        /// Takes a single signal, unlike Equals above.
        /// </summary>
        bool EqualsOriginalSignal(IFdtSignal userDefinedSignal);
    }
}
