/*
 * Applies an imported ConnectionsData model to the live signal connection service. Each step
 * records its problems in a shared error list instead of throwing, so one bad entry does not stop
 * the rest of the import. Import runs the steps in a fixed order: optional clearing of persisted
 * connections, groups and splits; analog KRC signal settings; user-defined and swapped fieldbus
 * signals on the FDT adapter; signal groups; and finally connections. Fieldbus entries are first
 * turned into candidate user-defined signals per device and then pass through a chain of Remove*
 * filters that drop invalid entries with an error. Whatever is left is added to the device tree
 * item. ExchangeHelper is created lazily and performs the lookups and comparisons that the filters
 * rely on.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;
using BelneVel.Atoms.Device;
using AnalogKrcSignalData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.AnalogKrcSignalData;
using ConnectionData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.ConnectionData;
using ConnectionsData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.ConnectionsData;
using GroupData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.GroupData;
using SignalData = BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data.SignalData;

#endregion

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    public partial class Importer
    {
        /// <summary>
        /// Both error fields are built here. The read-only wrapper is created over the same list,
        /// so it shows every message added later while callers cannot change the list through it.
        /// </summary>
        public Importer()
        {
            errors = new List<MessageInfo>();
            readOnlyErrors = new ReadOnlyCollection<MessageInfo>(errors);
        }


        /// <summary>
        /// Mutable list that AddErrorMessage appends to. Import empties it at the start of each
        /// run, so it only ever holds the messages of the latest run.
        /// </summary>
        private readonly IList<MessageInfo> errors;
        /// <summary>
        /// Read-only view over errors that is handed out through Errors.
        /// </summary>
        private readonly IList<MessageInfo> readOnlyErrors;
        /// <summary>
        /// Backing field for ExchangeHelper. It stays null until the first get or an explicit set.
        /// </summary>
        private IExchangeHelper exchangeHelper;

        /// <summary>
        /// Messages from the most recent Import call, in the order they were raised. The list is
        /// empty when every entry was imported without a problem.
        /// </summary>
        public IList<MessageInfo> Errors
        {
            get { return readOnlyErrors; }
        }

        /// <summary>
        /// Assigned at the start of Import. AddErrorMessagesKrcIoAdapterNotFound uses it to build
        /// readable analog signal names for its messages.
        /// </summary>
        internal IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Lazily creates a default ExchangeHelper on first use. The setter lets a different
        /// IExchangeHelper be supplied before an import runs.
        /// </summary>
        internal IExchangeHelper ExchangeHelper
        {
            get { return exchangeHelper ?? (exchangeHelper = new ExchangeHelper()); }
            set { exchangeHelper = value; }
        }

        /// <summary>
        /// Runs a full import. The order matters: signals are adjusted and created before groups
        /// are formed from them, and connections come last so they can refer to both plain signals
        /// and the groups created just before. With clear set to true, the existing connections,
        /// group info and split info are removed before anything is imported, and analog and
        /// fieldbus signals are reset as well.
        /// </summary>
        public void Import(ConnectionsData connectionsData, bool clear, IDeviceController deviceController, ISignalConnectionService connectionService, IConnectionToolPersistence connectionPersistence)
        {
            // Must be set before the analog step, whose error path reads DeviceController.
            DeviceController = deviceController;
            // Drops messages from an earlier run so that Errors reports only this one.
            errors.Clear();


            // Clearing happens before any import step, so groups and connections are rebuilt only
            // from the imported data.
            if (clear)
            {
                connectionPersistence.ClearConnections();
                connectionPersistence.ClearGroupInfo();
                connectionPersistence.ClearSplitInfo();
            }


            // Constructed after clearing and before any signals are imported. Only ImportGroups
            // uses it.
            var providers = new ProvidersCache(connectionService, connectionPersistence);

            // The clear flag is passed on so that the adapter signals are reset here too, not just
            // the persistence.
            ImportAnalogKrcSignals(connectionsData, connectionService, clear);
            ImportFieldbusSignals(connectionsData, connectionService, clear);
            ImportGroups(connectionsData, providers, connectionService);
            ImportConnections(connectionsData, connectionService);
        }


        /// <summary>
        /// Groups are handled one at a time. A group that fails records its error and returns, and
        /// the loop moves on to the next group.
        /// </summary>
        internal void ImportGroups(ConnectionsData connectionsData, ProvidersCache providers, ISignalConnectionService connectionService)
        {
            foreach (GroupData groupData in connectionsData.Groups)
                ImportGroup(groupData, providers, connectionService);
        }

        /// <summary>
        /// Creates one group from its listed signals, or leaves things unchanged when the same
        /// signals already form a group. The method works in three phases: it resolves every listed
        /// signal to exactly one provider signal, checks that those signals do not already belong
        /// to different groups, and only then asks the service to group them under
        /// groupData.DataType. Any failure adds one message and stops this group without partial
        /// changes.
        /// </summary>
        internal void ImportGroup(GroupData groupData, ProvidersCache providers, ISignalConnectionService connectionService)
        {
            // A group with no signals is skipped without an error.
            if (groupData.Signals.Count == 0) return;

            List<IIOSignal> signalsForGroup = new List<IIOSignal>(groupData.Signals.Count);

            foreach (SignalData signalData in groupData.Signals)
            {
                // The system name is preferred. The display name is used only when the system name
                // is null or empty.
                string signalName = string.IsNullOrEmpty(signalData.SystemName) ? signalData.DisplayName : signalData.SystemName;

                // Looks up the signal by name within the group's provider. Finding none or more
                // than one match makes the group impossible to create.
                IList<IIOSignal> signals = providers.GetSignals(groupData.ProviderName, signalName);

                if (signals.Count == 0)
                {
                    AddErrorMessage("GroupNotCreatableCauseSignalNotFound", groupData.DisplayName, signalData.DisplayName);
                    return;
                }

                if (signals.Count > 1)
                {
                    AddErrorMessage("GroupNotCreatableCauseMultipleSignalFound", groupData.DisplayName, signalData.DisplayName);
                    return;
                }

                signalsForGroup.Add(signals[0]);
            }


            // Remembers the first existing group met among the resolved signals. It stays null
            // when none of the signals is grouped yet.
            GroupSignal signalGroupedBefore = null;

            foreach (IIOSignal signal in signalsForGroup)
            {
                // Signals that belong to no group return null here and are ignored by this check.
                GroupSignal curGroup = providers.GetGroupForSignal(signal.SignalProviderSystemName, signal.FullName);

                if (curGroup != null)
                {
                    // For example, if signal A is in group G1 and signal B is in group G2, the
                    // check fails on B and the error names G2.
                    if (signalGroupedBefore == null) signalGroupedBefore = curGroup;
                    else if (signalGroupedBefore != curGroup)
                    {
                        AddErrorMessage("GroupNotCreatableCauseSignalAlreadyInOtherGroup", groupData.DisplayName, signal.Name, curGroup.DisplayName);
                        return;
                    }
                }
            }

            // At least one signal already belongs to a group, so nothing new is created.
            if (signalGroupedBefore != null)
            {
                // The existing group counts as the imported one only when its member count
                // matches. For example, an existing group with 4 members and an imported group
                // with 3 signals is reported as a conflict, and the last imported signal is named
                // in the message.
                if (signalGroupedBefore.GroupMemberSystemNames.Count != signalsForGroup.Count)
                {
                    AddErrorMessage("GroupNotCreatableCauseSignalAlreadyInOtherGroup", groupData.DisplayName, signalsForGroup.Last().Name, signalGroupedBefore.DisplayName);
                    return;
                }
            }
            else
            {
                // The IIOSignal list is converted to connectable signals, which is the form the
                // service's grouping calls take.
                var signalsToGroup = providers.GetConnectableSignals(signalsForGroup);

                // The service decides whether these signals may form a group of the requested data
                // type. If it refuses, the group is reported and nothing is created.
                if (!connectionService.CanGroupSignals(signalsToGroup, groupData.DataType))
                {
                    AddErrorMessage("GroupNotCreatableCauseOfType", groupData.DisplayName, groupData.DataType);
                    return;
                }

                connectionService.GroupSignals(signalsToGroup, groupData.DataType);
            }
        }


        /// <summary>
        /// Builds the signal lookup once for all connections. It runs after ImportGroups, so it
        /// reflects the groups created in that step. The outer key is the provider name, and the
        /// inner dictionary maps signal names to connectable signals.
        /// </summary>
        internal void ImportConnections(ConnectionsData connectionsData, ISignalConnectionService connectionService)
        {
            var signalsDictionary = ExchangeHelper.CreateSignalsDictionary(connectionService);

            foreach (ConnectionData connectionData in connectionsData.Connections)
                ImportConnection(connectionData, signalsDictionary, connectionService, connectionsData);
        }

        /// <summary>
        /// Creates one connection from its from-signal to its to-signal. Checks stop at the first
        /// failure, and each failure adds at most one message. A connection that already exists is
        /// skipped silently, so importing the same data twice does not report duplicates.
        /// </summary>
        internal void ImportConnection(ConnectionData connection, IDictionary<string, IDictionary<string, ConnectableSignal>> signals, ISignalConnectionService connectionService, ConnectionsData connectionsData)
        {
            var providers = new List<string>();
            providers.Add(connection.FromProvider);
            providers.Add(connection.ToProvider);

            // Both providers must appear in the signal dictionary. The first missing one is
            // reported and the connection is dropped.
            foreach (string provider in providers)
            {
                if (!signals.ContainsKey(provider))
                {
                    AddErrorMessage("ConnectionNotCreatableCauseProviderNotFound", provider);
                    return;
                }
            }

            // GetSignal adds its own not-found message, so the null checks that follow only
            // return.
            ConnectableSignal fromProviderSignal = GetSignal(signals[connection.FromProvider], connection.FromSignal,
                                                             connection.FromSignalSystemName, connectionsData.Groups);

            if (fromProviderSignal == null) return;

            ConnectableSignal toProviderSignal = GetSignal(signals[connection.ToProvider], connection.ToSignal,
                                                           connection.ToSignalSystemName, connectionsData.Groups);

            if (toProviderSignal == null) return;

            // A connection between these two signals already exists, so there is nothing to do and
            // nothing to report.
            if (ExchangeHelper.GetConnection(fromProviderSignal, toProviderSignal, connectionService) != null) return;

            // Differing data types are rejected only when both types are known. For example, a
            // UInt16 signal connected to an Unknown signal passes this check and is left to
            // CanConnectSignals.
            if (fromProviderSignal.DataType != toProviderSignal.DataType
                    && fromProviderSignal.DataType != IecType.Unknown
                    && toProviderSignal.DataType != IecType.Unknown)
            {
                AddErrorMessage("ConnectionBetweenNotAllowed", connection.FromSignal, connection.ToSignal);
                return;
            }

            // The service methods take collections, so each signal is wrapped in a one-element
            // array. A new empty StringCollection is passed on each call, and its contents are not
            // read afterwards.
            var fromCs = new[] { fromProviderSignal };
            var toCs = new[] { toProviderSignal };

            if (!connectionService.CanConnectSignals(fromCs, toCs, new System.Collections.Specialized.StringCollection()))
            {
                AddErrorMessage("ConnectionBetweenNotAllowed", connection.FromSignal, connection.ToSignal);
                return;
            }

            // ConnectSignals can still fail after CanConnectSignals has accepted the pair, and
            // this failure uses its own message key.
            if (!connectionService.ConnectSignals(fromCs, toCs, new System.Collections.Specialized.StringCollection()))
            {
                AddErrorMessage("UnableToConnectSignals", connection.FromSignal, connection.ToSignal);
            }
        }


        /// <summary>
        /// Locates the KRC I/O adapter by its SystemName. If the adapter is missing, one message is
        /// added for each analog entry in the data and nothing else happens. Otherwise events are
        /// suppressed, signals are optionally reset, the imported values are applied, and events
        /// are resumed.
        /// </summary>
        internal void ImportAnalogKrcSignals(ConnectionsData connectionsData, ISignalConnectionService connectionService, bool clear)
        {
            IKrcIoAdapter krcIoAdapter = connectionService.SignalProviders.FirstOrDefault(x => x.SystemName.Equals("KrcIoAdapter")) as IKrcIoAdapter;

            if (krcIoAdapter == null)
            {
                AddErrorMessagesKrcIoAdapterNotFound(connectionsData);
                return;
            }

            // Paired with ResumeEvents at the end, so the changes below are made while the
            // adapter's events are suppressed.
            krcIoAdapter.SuppressEvents();

            IList<IAnalogKrcSignal> allAnalogSignals = ExchangeHelper.GetAnalogKrcSignals(krcIoAdapter);

            // On clear, every analog signal of the adapter is set to a calibration factor of 32767
            // and data type UInt16. This includes signals that the imported data does not mention.
            if (clear)
            {
                foreach (IAnalogKrcSignal analogKrcSignal in allAnalogSignals)
                {
                    analogKrcSignal.CalibrationFactor = 32767;
                    analogKrcSignal.SetDataType(IecType.UInt16);
                }
            }

            // Passes the imported analog entries, the adapter's signals and the service on to the
            // overload that applies them.
            ImportAnalogKrcSignals(connectionsData.AnalogKrcSignals, allAnalogSignals, connectionService);

            krcIoAdapter.ResumeEvents();
        }


        /// <summary>
        /// Locates the FDT signal adapter by its full system name. If it is missing, one message is
        /// added per user-defined and per swapped entry. Otherwise, with events suppressed, the
        /// method optionally clears user-defined signals, imports user-defined and then swapped
        /// signals, and calls Modify.
        /// </summary>
        internal void ImportFieldbusSignals(ConnectionsData data, ISignalConnectionService connectionService, bool clear)
        {
            IFdtSignalAdapter fdtAdapter = connectionService.SignalProviders.FirstOrDefault(x => x.SystemName.Equals("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"))
                    as IFdtSignalAdapter;

            if (fdtAdapter == null)
            {
                AddErrorMessagesFdtAdapterNotFound(data);
                return;
            }

            fdtAdapter.SuppressEvents();

            // Clearing is done before redundant signals are removed, so the removal runs against
            // the cleared tree.
            if (clear) ClearFieldbusSignals(fdtAdapter);
            // RemoveRedundantUserDefinedSignals runs before each import stage and once more before
            // Modify, so every stage and the final state are tidied after the previous change.
            fdtAdapter.RemoveRedundantUserDefinedSignals();
            ImportUserDefinedFieldbusSignals(data.UserDefinedFieldbusSignals, fdtAdapter, connectionService);
            fdtAdapter.RemoveRedundantUserDefinedSignals();
            // Swapped signals are imported after user-defined ones, so their checks see the
            // user-defined signals that were just added.
            ImportSwappedFieldbusSignals(data.SwappedFieldbusSignals, fdtAdapter, connectionService);
            fdtAdapter.RemoveRedundantUserDefinedSignals();
            fdtAdapter.Modify();

            fdtAdapter.ResumeEvents();
        }

        /// <summary>
        /// Walks the whole adapter tree breadth-first with a queue, starting from the top-level
        /// items. User-defined signals are cleared on every item that is an IFdtTreeItem. Items of
        /// other types are not changed, but their sub-items are still visited.
        /// </summary>
        internal void ClearFieldbusSignals(IFdtSignalAdapter fdtAdapter)
        {
            var treeItemQueue = new Queue<ITreeItem>(fdtAdapter.TreeItems);
            while (treeItemQueue.Count != 0)
            {
                var curTreeItem = treeItemQueue.Dequeue();

                var fdtTreeItem = curTreeItem as IFdtTreeItem;
                if (fdtTreeItem != null) fdtTreeItem.ClearUserDefinedSignals();


                foreach (var subTreeItem in curTreeItem.SubItems)
                    treeItemQueue.Enqueue(subTreeItem);
            }
        }

        /// <summary>
        /// Groups the entries by device key, then imports each group into the tree item found for
        /// that key. If no IFdtTreeItem matches the key, every entry of that device is reported and
        /// the device is skipped.
        /// </summary>
        internal void ImportUserDefinedFieldbusSignals(IList<UserDefinedFieldbusSignalData> userDefinedFieldbusSignals, IFdtSignalAdapter fdtAdapter,
                                                       ISignalConnectionService connectionService)
        {
            var userDefinedSignalsForDevice = ExchangeHelper.CreateUserDefinedFieldbusSignalsDictionary(userDefinedFieldbusSignals);

            foreach (var pair in userDefinedSignalsForDevice)
            {
                var fdtTreeItem = fdtAdapter.FindTreeItem(pair.Key) as IFdtTreeItem;
                if (fdtTreeItem == null) AddErrorMessagesDeviceNotFound(pair.Value);
                else ImportUserDefinedFieldbusSignals(pair, fdtTreeItem, fdtAdapter, connectionService);
            }
        }

        /// <summary>
        /// Creates the candidate user-defined signals for one device, filters them and adds the
        /// survivors to the tree item. Checks that need only the entries come first, then checks
        /// against the tree item's existing signals, then checks against connections. Overlap and
        /// name checks run last, on the reduced set, so entries already dropped cannot cause
        /// overlap or name conflicts. Each filter removes entries in place and reports its own
        /// errors.
        /// </summary>
        internal void ImportUserDefinedFieldbusSignals(KeyValuePair<string, IList<UserDefinedFieldbusSignalData>> pair, IFdtTreeItem fdtTreeItem,
                                                       IFdtSignalAdapter fdtAdapter, ISignalConnectionService connectionService)
        {
            IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals = ImportUserDefinedFieldbusSignalsCreate(pair, fdtTreeItem, fdtAdapter,
                                                                                                                                                 connectionService);

            RemoveDuplicates(userDefinedSignals);
            // Entries that change nothing compared to their original signal are dropped here
            // without an error.
            RemoveUneditedSignals(userDefinedSignals);
            RemoveSignalsWithInvalidBitLength(userDefinedSignals);
            RemoveSignalsWithInvalidBitOffset(userDefinedSignals);
            RemoveSignalsWithInvalidName(userDefinedSignals);
            RemoveSignalsWithNoEndSignal(userDefinedSignals, fdtTreeItem);
            RemoveGapCrossingSignals(userDefinedSignals, fdtTreeItem);
            RemoveSwapBorderCrossingSignals(userDefinedSignals, fdtTreeItem);
            RemoveEditedSignals(userDefinedSignals, fdtTreeItem);
            RemoveConnectedSignals(userDefinedSignals, fdtTreeItem, connectionService);
            RemoveOverlappingSignals(userDefinedSignals);
            RemoveSignalsWithSameName(userDefinedSignals);
            RemoveSignalsWithSameName(userDefinedSignals, fdtTreeItem);

            // Only entries that passed every filter are added to the device.
            foreach (var remainingEntry in userDefinedSignals)
                fdtTreeItem.AddSignal(remainingEntry.Key);

            // Runs after all additions, so it sees the final set of user-defined signals on this
            // device.
            fdtTreeItem.CreateDummySignals();
        }

        /// <summary>
        /// Turns each entry of one device into a user-defined FDT signal, paired with the entry it
        /// came from. Entries whose original process channel cannot be found, or whose BitLength is
        /// below 1, are reported and left out. The new signal starts at the original channel's
        /// total bit offset plus the entry's BitOffset. For example, an original at total bit 16
        /// with BitOffset 3 gives a start of 19. The swap setting is taken from the existing FDT
        /// signal of that channel.
        /// </summary>
        internal IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> ImportUserDefinedFieldbusSignalsCreate(
                KeyValuePair<string, IList<UserDefinedFieldbusSignalData>> pair, IFdtTreeItem fdtTreeItem, IFdtSignalAdapter fdtAdapter, ISignalConnectionService connectionService)
        {
            var userDefinedSignals = new List<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>>();

            foreach (UserDefinedFieldbusSignalData fieldbusSignalData in pair.Value)
            {
                // NameLookupType from the entry controls how OriginalSignal is matched against the
                // channels of the device.
                ILandaliaProcessChannelProxy originalSignal = fdtTreeItem.FindProcessChannelProxy(fieldbusSignalData.OriginalSignal, fieldbusSignalData.NameLookupType);

                if (originalSignal == null)
                {
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalNotFound", fieldbusSignalData.NewSignal, fieldbusSignalData.OriginalSignal,
                                    fieldbusSignalData.Device);
                    continue;
                }

                if (fieldbusSignalData.BitLength < 1)
                {
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalInvalidBitLength", fieldbusSignalData.NewSignal, fieldbusSignalData.Device, fieldbusSignalData.BitLength);
                    continue;
                }

                // The FDT signal of the original channel provides the SwappedBytes value passed to
                // the new signal, so a user-defined signal keeps the swap setting of the channel
                // it is cut from.
                IFdtSignal fdtSignal = ExchangeHelper.GetFdtSignal(fdtTreeItem, originalSignal);


                long totalBitOffset = originalSignal.Address.TotalBitOffset + fieldbusSignalData.BitOffset;

                IUserDefinedFdtSignal fdtSignalUser = fdtAdapter.CreateUserDefinedSignal(originalSignal, totalBitOffset,
                                                                                         fieldbusSignalData.NewSignal,
                                                                                         fieldbusSignalData.SignalType,
                                                                                         (int)fieldbusSignalData.BitLength,
                                                                                         fdtSignal.SwappedBytes);

                userDefinedSignals.Add(new KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>(fdtSignalUser, fieldbusSignalData));
            }

            return userDefinedSignals;
        }


        /// <summary>
        /// For each existing signal of the tree item, collects the user-defined entries that hide
        /// it. If ExchangeHelper reports that the signal is not completely hidden by them, each of
        /// those entries is reported and removed. The loop runs over a ToList copy, so removing
        /// from userDefinedSignals does not disturb it. Any tree signal that is not an IFdtSignal
        /// throws InvalidOperationException.
        /// </summary>
        internal void RemoveNotCompleteHiddenSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtTreeItem fdtTreeItem)
        {
            foreach (IIOSignal signal in fdtTreeItem.Signals)
            {
                IFdtSignal fdtSignal = signal as IFdtSignal;
                if (fdtSignal == null) throw new InvalidOperationException("fdtSignal is null!");

                var hiddenSignalsPairs = ExchangeHelper.GetSignalsThatHideSignal(userDefinedSignals, fdtSignal).ToList();
                if (!ExchangeHelper.IsCompleteHiddenOrNot(hiddenSignalsPairs, fdtSignal))
                {
                    foreach (var pair in hiddenSignalsPairs)
                    {
                        AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalNotCompleteHidden", pair.Value.NewSignal, pair.Value.Device, fdtSignal.Name);
                        userDefinedSignals.Remove(pair);
                    }
                }
            }
        }

        /// <summary>
        /// Loops from the end so that RemoveAt does not shift entries that have not been checked
        /// yet. The Remove* filters below loop backwards for the same reason.
        /// </summary>
        internal void RemoveSignalsWithInvalidBitLength(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;

                if (signalData.BitLength < 1)
                {
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalInvalidBitLength", signalData.NewSignal, signalData.Device, signalData.BitLength);
                    userDefinedSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Drops an entry if any existing signal it would hide is already part of a connection. The
        /// error names the first connected signal found. The break leaves the inner loop right
        /// after RemoveAt, so index i is never removed twice.
        /// </summary>
        internal void RemoveConnectedSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtTreeItem fdtTreeItem,
                                             ISignalConnectionService connectionService)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;

                IEnumerable<IFdtSignal> hiddenSignals = ExchangeHelper.GetHiddenSignals(fdtTreeItem, userDefinedSignal);

                foreach (IFdtSignal hiddenSignal in hiddenSignals)
                {
                    if (ExchangeHelper.SignalIsConnected(hiddenSignal, connectionService))
                    {
                        UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;
                        AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalIsConnected", signalData.NewSignal, hiddenSignal.Name, signalData.Device);
                        userDefinedSignals.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks at the existing signals hidden by each entry. If one of them no longer equals its
        /// original, it has already been edited, and the entry is removed. An error is added only
        /// when the entry differs from that edited signal. An entry that exactly matches the edited
        /// signal is removed silently, because it is already in place.
        /// </summary>
        internal void RemoveEditedSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;
                IEnumerable<IFdtSignal> hiddenSignals = ExchangeHelper.GetHiddenSignals(fdtTreeItem, userDefinedSignal);

                foreach (IFdtSignal hiddenSignal in hiddenSignals)
                {
                    if (!ExchangeHelper.EqualsOriginalSignal(hiddenSignal))
                    {
                        if (!ExchangeHelper.Equals(userDefinedSignal, hiddenSignal))
                        {
                            UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;
                            AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalAlreadyEdited", signalData.NewSignal, hiddenSignal.Name, signalData.Device);
                        }
                        userDefinedSignals.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden signals are sorted by start bit, and each one must end exactly where the next
        /// begins. For example, a signal at bit 0 with width 8 followed by one at bit 16 gives 0 +
        /// 8 = 8, which is not 16, so the entry is reported with both names and removed. Entries
        /// hiding fewer than two signals have no neighbors to compare and are kept.
        /// </summary>
        internal void RemoveGapCrossingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;
                var hiddenSignals = ExchangeHelper.GetHiddenSignals(fdtTreeItem, userDefinedSignal).ToList();
                if (hiddenSignals.Count < 2) continue;
                hiddenSignals.Sort((x, y) => x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset));

                for (int j = 0; j < hiddenSignals.Count - 1; j++)
                {
                    if (hiddenSignals[j].Address.TotalBitOffset + hiddenSignals[j].GetBitWidth() != hiddenSignals[j + 1].Address.TotalBitOffset)
                    {
                        UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;

                        AddErrorMessage("UnableToImportUserDefinedFieldbusSignalGapBetweenSignals",
                                        signalData.NewSignal, signalData.Device, hiddenSignals[j].Name, hiddenSignals[j + 1].Name);

                        userDefinedSignals.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops an entry that crosses the border of a swapped signal on the device. The first
        /// crossed signal that ExchangeHelper returns is named in the error.
        /// </summary>
        internal void RemoveSwapBorderCrossingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;
                IFdtSignal crossedSignal = ExchangeHelper.GetCrossedSwappedFdtSignals(fdtTreeItem, userDefinedSignal).FirstOrDefault();

                if (crossedSignal != null)
                {
                    UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalCrossesSwappBorder",
                                    signalData.NewSignal, signalData.Device, crossedSignal.Name);

                    userDefinedSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The last bit the entry covers must be occupied by an existing signal of the same IO
        /// type. For example, a start at bit 16 with width 8 gives end bit 16 + 8 - 1 = 23, and if
        /// no signal covers bit 23 the entry is removed.
        /// </summary>
        internal void RemoveSignalsWithNoEndSignal(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals,
                IFdtTreeItem fdtTreeItem)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;


                long endSignalAddress = userDefinedSignal.Address.TotalBitOffset + userDefinedSignal.GetBitWidth() - 1;


                IFdtSignal endSignal = ExchangeHelper.GetSignalByAddress(fdtTreeItem, endSignalAddress, userDefinedSignal.IOType);
                if (endSignal == null)
                {
                    UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalNoEndSignalFound", signalData.NewSignal, signalData.Device);

                    userDefinedSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// BitOffset is measured inside the original signal, so it must be smaller than the
        /// original's bit width. For example, with an original width of 8, any offset from 8 upward
        /// is reported and removed.
        /// </summary>
        internal void RemoveSignalsWithInvalidBitOffset(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;
                UserDefinedFieldbusSignalData fieldbusSignalData = userDefinedSignals[i].Value;

                if (userDefinedSignal.OriginalSignal.GetBitWidth() <= fieldbusSignalData.BitOffset)
                {
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalInvalidBitOffset", fieldbusSignalData.NewSignal, fieldbusSignalData.Device,
                                    fieldbusSignalData.BitOffset);
                    userDefinedSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Compares every pair of entries with the same IO type. All overlapping pairs are
        /// collected first and removed afterwards, so every overlap is found before the list
        /// changes. Both entries of a pair are removed, and one error is added per pair. The
        /// Contains checks are needed because one entry can appear in several pairs, so a later
        /// pair may name an entry that is already gone.
        /// </summary>
        internal void RemoveOverlappingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
        {
            var keyValuePairsToDelete = new List<KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>>>();

            for (int i = 0; i < userDefinedSignals.Count - 1; i++)
            {
                IUserDefinedFdtSignal userDefinedSignal1 = userDefinedSignals[i].Key;

                for (int j = i + 1; j < userDefinedSignals.Count; j++)
                {
                    IUserDefinedFdtSignal userDefinedSignal2 = userDefinedSignals[j].Key;

                    if (userDefinedSignal1.IOType == userDefinedSignal2.IOType && ConnectionHelper.Overlaps(userDefinedSignal1, userDefinedSignal2))
                        keyValuePairsToDelete.Add(new KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>>(userDefinedSignals[i], userDefinedSignals[j]));
                }
            }

            foreach (var pair in keyValuePairsToDelete)
            {
                KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData> firstEntry = pair.Key;
                KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData> secondEntry = pair.Value;

                AddErrorMessage("UnableToImportUserDefinedFieldbusSignalOverlappingSignals", firstEntry.Value.NewSignal, secondEntry.Value.NewSignal, firstEntry.Value.Device);


                if (userDefinedSignals.Contains(firstEntry)) userDefinedSignals.Remove(firstEntry);
                if (userDefinedSignals.Contains(secondEntry)) userDefinedSignals.Remove(secondEntry);
            }
        }

        /// <summary>
        /// A null or empty new name is rejected. The message names the original signal, because the
        /// new name is missing.
        /// </summary>
        internal void RemoveSignalsWithInvalidName(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(userDefinedSignals[i].Key.Name))
                {
                    UserDefinedFieldbusSignalData signalData = userDefinedSignals[i].Value;
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalNewSignalNameIsEmpty", signalData.OriginalSignal, signalData.Device);

                    userDefinedSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes, without any error, entries that match their original signal in name, total bit
        /// offset, bit width and FDT signal type. The checks use continue, so an entry that differs
        /// in any one of these is kept.
        /// </summary>
        internal void RemoveUneditedSignals(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedSignals)
        {
            for (int i = userDefinedSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedSignals[i].Key;


                if (userDefinedSignal.Name != userDefinedSignal.OriginalSignal.Name)
                    continue;

                if (userDefinedSignal.Address.TotalBitOffset != userDefinedSignal.OriginalSignal.Address.TotalBitOffset)
                    continue;

                if (userDefinedSignal.GetBitWidth() != userDefinedSignal.OriginalSignal.GetBitWidth())
                    continue;

                if (userDefinedSignal.DataType.GetFdtSignalType() != userDefinedSignal.OriginalSignal.DataType.GetFdtSignalType())
                    continue;


                userDefinedSignals.RemoveAt(i);
            }
        }

        /// <summary>
        /// Two entries are duplicates when they share the same original signal object and match in
        /// name, start bit, width and FDT signal type. The later one is removed and the earliest is
        /// kept. The outer loop stops at index 1 because entry 0 has nothing before it to compare
        /// with.
        /// </summary>
        internal void RemoveDuplicates(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedFieldbusSignals)
        {
            for (int index = userDefinedFieldbusSignals.Count - 1; index > 0; index--)
            {
                IUserDefinedFdtSignal userDefinedSignal1 = userDefinedFieldbusSignals[index].Key;

                for (int idx = index - 1; idx >= 0; idx--)
                {
                    IUserDefinedFdtSignal userDefinedSignal2 = userDefinedFieldbusSignals[idx].Key;

                    if (!ReferenceEquals(userDefinedSignal1.OriginalSignal, userDefinedSignal2.OriginalSignal)) continue;
                    if (userDefinedSignal1.Name != userDefinedSignal2.Name) continue;
                    if (userDefinedSignal1.Address.TotalBitOffset != userDefinedSignal2.Address.TotalBitOffset) continue;
                    if (userDefinedSignal1.GetBitWidth() != userDefinedSignal2.GetBitWidth()) continue;
                    if (userDefinedSignal1.DataType.GetFdtSignalType() != userDefinedSignal2.DataType.GetFdtSignalType())
                        continue;

                    userDefinedFieldbusSignals.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Every pair of entries with equal names is collected, then both entries of each pair are
        /// removed with one error per pair. For example, three entries named X form pairs (0,1),
        /// (0,2) and (1,2), which gives three errors and removes all three entries.
        /// </summary>
        internal void RemoveSignalsWithSameName(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedFieldbusSignals)
        {
            var keyValuePairsToDelete = new List<KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>>>();

            for (int i = 0; i < userDefinedFieldbusSignals.Count - 1; i++)
            {
                IUserDefinedFdtSignal userDefinedSignal1 = userDefinedFieldbusSignals[i].Key;

                for (int j = i + 1; j < userDefinedFieldbusSignals.Count; j++)
                {
                    IUserDefinedFdtSignal userDefinedSignal2 = userDefinedFieldbusSignals[j].Key;

                    if (userDefinedSignal1.Name == userDefinedSignal2.Name)
                        keyValuePairsToDelete.Add(new KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>>(userDefinedFieldbusSignals[i], userDefinedFieldbusSignals[j]));
                }
            }

            foreach (var pair in keyValuePairsToDelete)
            {
                KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData> firstEntry = pair.Key;
                KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData> secondEntry = pair.Value;

                AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalNameNotUnique", firstEntry.Value.NewSignal, secondEntry.Value.NewSignal, firstEntry.Value.Device);


                if (userDefinedFieldbusSignals.Contains(firstEntry)) userDefinedFieldbusSignals.Remove(firstEntry);
                if (userDefinedFieldbusSignals.Contains(secondEntry)) userDefinedFieldbusSignals.Remove(secondEntry);
            }
        }

        /// <summary>
        /// Checks the remaining names against the tree item's signals. The signal list is computed
        /// once before the loop, from the full remaining list, so removals inside the loop do not
        /// change it.
        /// </summary>
        internal void RemoveSignalsWithSameName(IList<KeyValuePair<IUserDefinedFdtSignal, UserDefinedFieldbusSignalData>> userDefinedFieldbusSignals, IFdtTreeItem fdtTreeItem)
        {
            var signalsWithSameName = ExchangeHelper.GetUnhiddenSignals(fdtTreeItem, userDefinedFieldbusSignals).ToList();

            for (int i = userDefinedFieldbusSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = userDefinedFieldbusSignals[i].Key;
                if (!ExchangeHelper.IsNameFree(signalsWithSameName, userDefinedSignal.Name))
                {
                    UserDefinedFieldbusSignalData fieldbusSignalData = userDefinedFieldbusSignals[i].Value;
                    AddErrorMessage("UnableToImportUserDefinedFieldbusSignalSignalNameNotUnique2", fieldbusSignalData.NewSignal, fieldbusSignalData.Device);
                    userDefinedFieldbusSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Same per-device grouping as for user-defined signals. When a device is missing, every
        /// swapped entry for it is reported.
        /// </summary>
        internal void ImportSwappedFieldbusSignals(IList<SwappedFieldbusSignalData> swappedFieldbusSignals, IFdtSignalAdapter fdtAdapter, ISignalConnectionService connectionService)
        {
            var userDefinedSignalsForDevice = ExchangeHelper.CreateSwappedFieldbusSignalDictionary(swappedFieldbusSignals);

            foreach (var pair in userDefinedSignalsForDevice)
            {
                var fdtTreeItem = fdtAdapter.FindTreeItem(pair.Key) as IFdtTreeItem;
                if (fdtTreeItem == null) AddErrorMessagesDeviceNotFound(pair.Value);
                else ImportSwappedFieldbusSignals(pair, fdtTreeItem, fdtAdapter);
            }
        }

        /// <summary>
        /// Swapped signals go through fewer filters than user-defined ones: duplicates, overlaps,
        /// end signal, gaps and existing swapped signals. Unlike the user-defined path, no dummy
        /// signals are created afterwards.
        /// </summary>
        internal void ImportSwappedFieldbusSignals(KeyValuePair<string, IList<SwappedFieldbusSignalData>> pair, IFdtTreeItem fdtTreeItem, IFdtSignalAdapter fdtAdapter)
        {
            IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> userDefinedSignals = ImportSwappedFieldbusSignalsCreate(pair, fdtTreeItem, fdtAdapter);

            RemoveDuplicates(userDefinedSignals);
            RemoveOverlappingSignals(userDefinedSignals);
            RemoveSignalsWithNoEndSignal(userDefinedSignals, fdtTreeItem);
            RemoveGapCrossingSignals(userDefinedSignals, fdtTreeItem);
            RemoveSwapBorderCrossingSignals(userDefinedSignals, fdtTreeItem);

            foreach (var remainingEntry in userDefinedSignals)
                fdtTreeItem.AddSignal(remainingEntry.Key);
        }

        /// <summary>
        /// Builds one user-defined FDT signal per valid swapped entry. The new signal copies the
        /// original's offset, name, FDT type and bit width, and only the swapped byte length
        /// differs. An entry is rejected with an error if its signal is not found, its
        /// Address.BitOffset is nonzero, or its byte length is not 2, 4 or 8.
        /// </summary>
        internal IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> ImportSwappedFieldbusSignalsCreate(KeyValuePair<string, IList<SwappedFieldbusSignalData>> pair,
            IFdtTreeItem fdtTreeItem, IFdtSignalAdapter fdtAdapter)
        {
            var userDefinedSignals = new List<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>>();
            foreach (SwappedFieldbusSignalData swappedFieldbusSignalData in pair.Value)
            {
                // NameLookupType controls how the entry's Signal name is matched on this device.
                IFdtSignal originalSignal = fdtTreeItem.FindSingal(swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.NameLookupType);

                if (originalSignal == null)
                {
                    AddErrorMessage("UnableToImportSwappedFieldbusSignalUserDefinedSignalNotFound", swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.Device);
                    continue;
                }

                if (originalSignal.Address.BitOffset != 0)
                {
                    AddErrorMessage("UnableToImportSwappedFieldbusSignalInvalidBitOffset", swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.Device);
                    continue;
                }

                if (!IsSwappedByteLengthValid(swappedFieldbusSignalData.ByteLength))
                {
                    AddErrorMessage("UnableIoImportSwappedFieldbusSignalInvalidByteLength", swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.Device, swappedFieldbusSignalData.ByteLength);
                    continue;
                }

                // A signal that is already swapped is never swapped again. If the existing swap
                // length equals the requested one, the entry is skipped silently. A different
                // length is reported.
                if (originalSignal.SwappedBytes != 0)
                {
                    if (originalSignal.SwappedBytes != swappedFieldbusSignalData.ByteLength)
                    {
                        AddErrorMessage("UnableToImportSwappedFieldbusSignalIsAlreadySwapped", swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.Device);
                    }
                    continue;
                }

                IUserDefinedFdtSignal fdtUserSignal = fdtAdapter.CreateUserDefinedSignal(originalSignal, originalSignal.Address.TotalBitOffset,
                        originalSignal.Name, originalSignal.DataType.GetFdtSignalType(),
                        originalSignal.GetBitWidth(), swappedFieldbusSignalData.ByteLength);
                userDefinedSignals.Add(new KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>(fdtUserSignal, swappedFieldbusSignalData));
            }

            return userDefinedSignals;
        }


        /// <summary>
        /// Two swapped entries are duplicates when they share the same original signal object and
        /// the same SwappedBytes. The later one is removed.
        /// </summary>
        internal void RemoveDuplicates(IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> swappedFieldbusSignals)
        {
            for (int index = swappedFieldbusSignals.Count - 1; index > 0; index--)
            {
                IUserDefinedFdtSignal userDefinedSignal1 = swappedFieldbusSignals[index].Key;

                for (int idx = index - 1; idx >= 0; idx--)
                {
                    IUserDefinedFdtSignal userDefinedSignal2 = swappedFieldbusSignals[idx].Key;

                    if (!ReferenceEquals(userDefinedSignal1.OriginalSignal, userDefinedSignal2.OriginalSignal)) continue;
                    if (userDefinedSignal1.SwappedBytes != userDefinedSignal2.SwappedBytes) continue;

                    swappedFieldbusSignals.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Each swapped range spans SwappedBytes bytes, and shifting left by 3 turns bytes into
        /// bits. For example, a start of 32 with 4 swapped bytes gives the range 32 to 64. Pairs
        /// with the same IO type whose ranges overlap are collected first, then both entries of
        /// every pair are removed with one error per pair.
        /// </summary>
        internal void RemoveOverlappingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> swappedFieldbusSignals)
        {
            var keyValuePairsToDelete = new List<KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>>>();
            for (int i = 0; i < swappedFieldbusSignals.Count - 1; i++)
            {
                IUserDefinedFdtSignal userDefinedSignal1 = swappedFieldbusSignals[i].Key;
                long userDefinedSignal1Start = userDefinedSignal1.Address.TotalBitOffset;
                long userDefinedSignal1End = userDefinedSignal1.Address.TotalBitOffset + (userDefinedSignal1.SwappedBytes << 3);

                for (int j = i + 1; j < swappedFieldbusSignals.Count; j++)
                {
                    IUserDefinedFdtSignal userDefinedSignal2 = swappedFieldbusSignals[j].Key;

                    if (userDefinedSignal1.IOType == userDefinedSignal2.IOType)
                    {
                        long userDefinedSignal2Start = userDefinedSignal2.Address.TotalBitOffset;
                        long userDefinedSignal2End = userDefinedSignal2.Address.TotalBitOffset + (userDefinedSignal2.SwappedBytes << 3);

                        if (ConnectionHelper.Overlaps(userDefinedSignal1Start, userDefinedSignal1End, userDefinedSignal2Start, userDefinedSignal2End))
                            keyValuePairsToDelete.Add(new KeyValuePair<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>, KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>>(swappedFieldbusSignals[i], swappedFieldbusSignals[j]));
                    }
                }
            }

            foreach (var pair in keyValuePairsToDelete)
            {
                KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData> firstEntry = pair.Key;
                KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData> secondEntry = pair.Value;

                AddErrorMessage("UnableToImportSwappedFieldbusSignalSignalsOverlapp", firstEntry.Value.Signal, secondEntry.Value.Signal, firstEntry.Value.Device);

                if (swappedFieldbusSignals.Contains(firstEntry)) swappedFieldbusSignals.Remove(firstEntry);
                if (swappedFieldbusSignals.Contains(secondEntry)) swappedFieldbusSignals.Remove(secondEntry);
            }
        }

        /// <summary>
        /// Works like the user-defined gap check but uses the signals hidden by the swapped range.
        /// Those signals, sorted by start bit, must follow each other without a gap.
        /// </summary>
        internal void RemoveGapCrossingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> swappedFieldbusSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = swappedFieldbusSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = swappedFieldbusSignals[i].Key;
                var hiddenSignals = ExchangeHelper.GetFromSwappedSignalHiddenSignals(fdtTreeItem, userDefinedSignal).ToList();
                if (hiddenSignals.Count < 2) continue;
                hiddenSignals.Sort((x, y) => x.Address.TotalBitOffset.CompareTo(y.Address.TotalBitOffset));

                for (int j = 0; j < hiddenSignals.Count - 1; j++)
                {
                    if (hiddenSignals[j].Address.TotalBitOffset + hiddenSignals[j].GetBitWidth() != hiddenSignals[j + 1].Address.TotalBitOffset)
                    {
                        SwappedFieldbusSignalData signalData = swappedFieldbusSignals[i].Value;

                        AddErrorMessage("UnableToImportSwappedFieldbusSignalGapBetweenSignals",
                                        signalData.Signal, signalData.Device, hiddenSignals[j].Name, hiddenSignals[j + 1].Name);

                        swappedFieldbusSignals.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops an entry whose range overlaps an existing swapped signal on the device, and names
        /// the first such signal in the error.
        /// </summary>
        internal void RemoveSwapBorderCrossingSignals(IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> swappedFieldbusSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = swappedFieldbusSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = swappedFieldbusSignals[i].Key;

                IFdtSignal crossedSignal = ExchangeHelper.GetOverlappingSwappedSignals(fdtTreeItem, userDefinedSignal).FirstOrDefault();
                if (crossedSignal != null)
                {
                    SwappedFieldbusSignalData signalData = swappedFieldbusSignals[i].Value;

                    AddErrorMessage("UnableToImportSwappedFieldbusSignalExistingSignalIsSwapped",
                                    signalData.Signal, signalData.Device, crossedSignal.Name);

                    swappedFieldbusSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The swapped range must end exactly at the end of an existing signal. For example, a
        /// start at 32 with 4 swapped bytes gives an end of 64. The signal covering bit 63 is
        /// looked up, and if it starts at 56 with width 16 it ends at 72, not 64, so the entry is
        /// removed.
        /// </summary>
        internal void RemoveSignalsWithNoEndSignal(IList<KeyValuePair<IUserDefinedFdtSignal, SwappedFieldbusSignalData>> swappedFieldbusSignals, IFdtTreeItem fdtTreeItem)
        {
            for (int i = swappedFieldbusSignals.Count - 1; i >= 0; i--)
            {
                IUserDefinedFdtSignal userDefinedSignal = swappedFieldbusSignals[i].Key;

                long endSignalAddress = userDefinedSignal.Address.TotalBitOffset + (userDefinedSignal.SwappedBytes << 3);

                IFdtSignal endSignal = ExchangeHelper.GetSignalByAddress(fdtTreeItem, endSignalAddress - 1, userDefinedSignal.IOType);
                if (endSignal == null || endSignal.Address.TotalBitOffset + endSignal.GetBitWidth() != endSignalAddress)
                {
                    SwappedFieldbusSignalData signalData = swappedFieldbusSignals[i].Value;
                    AddErrorMessage("UnableToImportSwappedFieldbusSignalNoEndSignalFound", signalData.Signal, signalData.Device);

                    swappedFieldbusSignals.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Only 2, 4 and 8 are accepted. Any other value, including 0 and negative values, returns
        /// false.
        /// </summary>
        internal bool IsSwappedByteLengthValid(int byteLength)
        {
            switch (byteLength)
            {
            case 2:
            case 4:
            case 8:
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Resolves a connection endpoint in up to three stages. First it looks up the name as a
        /// dictionary key. Then, if a system name is given, it searches for a signal with that
        /// SystemName. As a last resort it finds the imported group with that system name and picks
        /// a Group signal whose original signals have the same FullNames as the group's signal
        /// SystemNames, comparing both sorted lists. If every stage fails, the method adds a
        /// not-found message itself and returns null.
        /// </summary>
        internal ConnectableSignal GetSignal(IDictionary<string, ConnectableSignal> signalsProvider, string signalName, string signalSystemName = null,
                                             List<GroupData> loadedGroups = null)
        {
            ConnectableSignal signal;

            signalsProvider.TryGetValue(signalName, out signal);

            // Without a system name, only the direct name lookup is tried.
            if (signal == null && signalSystemName != null)
            {
                ICollection<ConnectableSignal> signals = signalsProvider.Values;

                if (signals.Any(s => s.SystemName == signalSystemName)) signal = signals.FirstOrDefault(s => s.SystemName == signalSystemName);
                else if (loadedGroups != null)
                {
                    var loadedGroup = loadedGroups.FirstOrDefault(g => g.SystemName == signalSystemName);
                    if (loadedGroup != null)
                    {
                        // Both name lists are sorted before SequenceEqual, so the order of the
                        // group members does not matter. Duplicates still count, so the lists must
                        // have the same length.
                        var foundGroupSignals = loadedGroup.Signals.Select(s => s.SystemName).OrderBy(s => s);

                        signal = signals.FirstOrDefault(s => s.SignalKind == SignalKind.Group && s.OriginalSignals.Select(o => o.FullName).OrderBy(o => o).SequenceEqual(foundGroupSignals));
                    }
                }
            }

            if (signal == null) AddErrorMessage("ConnectionNotCreatableCauseSignalNotFound", signalName);
            return signal;
        }


        /// <summary>
        /// One not-found message is added per entry, so a missing device produces as many messages
        /// as it has entries.
        /// </summary>
        internal void AddErrorMessagesDeviceNotFound(IEnumerable<UserDefinedFieldbusSignalData> userDefinedFieldbusSignalDatas)
        {
            foreach (var data in userDefinedFieldbusSignalDatas)
            {
                AddErrorMessage("UnableToImportUserDefinedFieldbusSignalDeviceNotFound", data.NewSignal, data.Device);
            }
        }

        internal void AddErrorMessagesDeviceNotFound(IEnumerable<SwappedFieldbusSignalData> swappedFieldbusSignalDatas)
        {
            foreach (var data in swappedFieldbusSignalDatas)
            {
                AddErrorMessage("UnableToImportSwappedFieldbusSignalDeviceNotFound", data.Signal, data.Device);
            }
        }

        /// <summary>
        /// Reports every user-defined and every swapped fieldbus entry in the data, one message
        /// each, because none of them can be imported without the FDT adapter.
        /// </summary>
        internal void AddErrorMessagesFdtAdapterNotFound(ConnectionsData connectionsData)
        {
            foreach (var userDefinedFieldbusSignalData in connectionsData.UserDefinedFieldbusSignals)
            {
                AddErrorMessage("UnableToImportUserDefinedFieldbusSignalFdtAdapterNotFound", userDefinedFieldbusSignalData.NewSignal, userDefinedFieldbusSignalData.Device);
            }

            foreach (var swappedFieldbusSignalData in connectionsData.SwappedFieldbusSignals)
            {
                AddErrorMessage("UnalbeToImportSwappedFieldbusSignalFdtAdapterNotFound", swappedFieldbusSignalData.Signal, swappedFieldbusSignalData.Device);
            }
        }

        /// <summary>
        /// Each analog entry is reported by a readable name built from DeviceController, its index
        /// and its IO type, so Import must have set DeviceController first.
        /// </summary>
        internal void AddErrorMessagesKrcIoAdapterNotFound(ConnectionsData connectionsData)
        {
            foreach (var analogKrcSignalData in connectionsData.AnalogKrcSignals)
            {
                AddErrorMessage("UnalbeToImportAnalogKrcSignalKrcIoAdapterNotFound", ExchangeHelper.GetAnalogSignalName(DeviceController, analogKrcSignalData.Index, analogKrcSignalData.IOType));
            }
        }

        /// <summary>
        /// The key is prefixed with the exchange namespace. For example,
        /// "GroupNotCreatableCauseOfType" is stored as
        /// "IOConnections.Exchange.GroupNotCreatableCauseOfType".
        /// </summary>
        private void AddErrorMessage(string messageKey, params object[] arg)
        {
            // Every message has the same source and number, and only the key is different.
            // Arguments are turned into strings with ToString, and a null argument becomes an empty string.
            errors.Add(new MessageInfo(ExceptionSource.AtomDevelopmentRuntime, 1881) { MessageKey = string.Format(CultureInfo.InvariantCulture, "IOConnections.Exchange.{0}", messageKey), MessageArguments = arg.Select(a => a == null ? string.Empty : a.ToString()).ToList() });
        }
    }
}
