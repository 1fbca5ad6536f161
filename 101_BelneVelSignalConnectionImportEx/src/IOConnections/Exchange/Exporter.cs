/*
 * Builds a ConnectionsData snapshot of a signal connection service for export. ReadData indexes
 * the service's providers by system name, then fills the sections in turn: user-defined and
 * byte-swapped fieldbus signals, analog KRC signals, error-free connections, groups from the
 * persistence layer, and connectable signals per provider. Each Read method clears its own list
 * before filling it and sorts it at the end, so calling one again replaces that section instead of
 * appending to it. Signal paths, names and provider signal lists come from an IExchangeHelper that
 * is created on first use unless one is assigned first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.SignalConnection;
using BelneVel.SignalConnection.Common.Enums;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer;
using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange
{
    public class Exporter
    {
        /// <summary>
        /// Stays null until the ExchangeHelper getter first runs or the setter assigns a helper.
        /// </summary>
        private IExchangeHelper exchangeHelper;

        /// <summary>
        /// Assigning a helper replaces it for all later Read calls; assigning null makes the next
        /// read create a fresh ExchangeHelper.
        /// </summary>
        internal IExchangeHelper ExchangeHelper
        {
            get { return exchangeHelper ?? (exchangeHelper = new ExchangeHelper()); }
            set { exchangeHelper = value; }
        }

        public ConnectionsData ReadData(ISignalConnectionService connectionService, IConnectionToolPersistence connectionPersistence)
        {
            // Keyed by provider system name, which is how connection endpoints and groups name
            // their provider; Dictionary.Add throws ArgumentException if two providers share a
            // system name.
            var providers = new Dictionary<string, ProviderSignalCache>(connectionService.SignalProviders.Count);
            foreach (ISignalProvider provider in connectionService.SignalProviders)
            {
                providers.Add(provider.SystemName, new ProviderSignalCache(provider));
            }

            var data = new ConnectionsData();
            // Only ReadConnections and ReadGroups use the provider dictionary; the other sections
            // read straight from the service.
            ReadFieldbusSignals(data, connectionService);
            ReadAnalogKrcSignals(data, connectionService);
            ReadConnections(data, connectionService.Connections.AllConnections, providers);
            ReadGroups(data, connectionPersistence.SaveGroupInfo(), providers);
            ReadConnectableSignals(data, connectionService);
            return data;
        }

        internal void ReadConnections(ConnectionsData data, IEnumerable<IConnection> allConnections, IDictionary<string, ProviderSignalCache> providers)
        {
            data.Connections.Clear();
            // Connections flagged with Error are left out; the ordering here only sets insertion
            // order, since the final order comes from the sort at the end.
            var connections = allConnections
                .Where(c => !c.Error)
                .OrderBy(c => c.From.SignalProviderSystemName)
                .ThenBy(c => c.To.SignalProviderSystemName);
            foreach (IConnection connection in connections)
            {
                // The indexer throws KeyNotFoundException if an endpoint names a provider that was
                // not in the service's provider list.
                ProviderSignalCache fromProvider = providers[connection.From.SignalProviderSystemName];
                ProviderSignalCache toProvider = providers[connection.To.SignalProviderSystemName];
                data.Connections.Add(new ConnectionData
                {
                    FromProvider = fromProvider.ProviderName,
                    FromSignal = ExchangeHelper.GetSignalPath(connection.From),
                    FromSignalSystemName = connection.From.SignalSystemName,
                    ToProvider = toProvider.ProviderName,
                    ToSignal = ExchangeHelper.GetSignalPath(connection.To),
                    ToSignalSystemName = connection.To.SignalSystemName
                });
            }
            data.Connections.Sort(ConnectionDataComparer.Instance);
        }

        internal void ReadGroups(ConnectionsData data, IEnumerable<GroupSignal> groupedSignals, IDictionary<string, ProviderSignalCache> providers)
        {
            data.Groups.Clear();
            // Each group's provider is looked up the same way, so an unknown provider system name
            // throws KeyNotFoundException.
            foreach (GroupSignal group in groupedSignals.OrderBy(g => g.SignalProviderSystemName))
            {
                ProviderSignalCache provider = providers[group.SignalProviderSystemName];
                var groupData = new GroupData
                {
                    ProviderName = provider.ProviderName,
                    DataType = group.DataType,
                    DisplayName = group.DisplayName,
                    SystemName = group.SystemName
                };
                foreach (string memberSystemName in group.GroupMemberSystemNames)
                {
                    // Member signals are stored by system name, so each is resolved through the
                    // provider to get a readable display path.
                    string displayPath = provider.Provider.GetDisplayPath(provider.Provider.GetIOSignal(memberSystemName));
                    groupData.Signals.Add(new SignalData { DisplayName = displayPath, SystemName = memberSystemName });
                }
                // Members are ordered case-insensitively under the invariant culture, e.g. "in2"
                // and "IN1" end up as "IN1" then "in2".
                groupData.Signals.Sort((s1, s2) => string.Compare(s1.DisplayName, s2.DisplayName, true, CultureInfo.InvariantCulture));
                data.Groups.Add(groupData);
            }
            data.Groups.Sort(GroupDataComparer.Instance);
        }

        internal void ReadConnectableSignals(ConnectionsData data, ISignalConnectionService connectionService)
        {
            data.ConnectableSignals.Clear();
            foreach (KeyValuePair<string, IDictionary<string, ConnectableSignal>> providerEntry in ExchangeHelper.CreateSignalsDictionary(connectionService))
            {
                string providerName = providerEntry.Key;
                IDictionary<string, ConnectableSignal> signals = providerEntry.Value;
                // Providers without connectable signals get no ProviderData entry at all.
                if (signals.Count == 0)
                {
                    continue;
                }

                var providerData = new ProviderData { Name = providerName };
                foreach (KeyValuePair<string, ConnectableSignal> signalEntry in signals)
                {
                    string signalName = signalEntry.Key;
                    ConnectableSignal signal = signalEntry.Value;
                    var signalData = new ConnectableSignalData { Name = signalName, DataType = signal.DataType, IOType = signal.IOType };
                    providerData.ConnectableSignals.Add(signalData);
                }
                providerData.ConnectableSignals.Sort(ConnectableSignalDataComparer.Instance);
                data.ConnectableSignals.Add(providerData);
            }
            // Providers are ordered by name with an invariant, case-sensitive comparison.
            data.ConnectableSignals.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.InvariantCulture));
        }

        internal void ReadFieldbusSignals(ConnectionsData data, ISignalConnectionService connectionService)
        {
            // Both fieldbus sections are built from this one list of the adapter provider's
            // signals.
            IList<IIOSignal> signals = ExchangeHelper.GetSignalsByProvider(connectionService, "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter");
            ReadUserDefinedFieldbusSignals(data, signals);
            ReadSwappedFieldbusSignals(data, signals);
        }

        internal void ReadUserDefinedFieldbusSignals(ConnectionsData data, IEnumerable<IIOSignal> signals)
        {
            data.UserDefinedFieldbusSignals.Clear();
            foreach (IIOSignal signal in signals)
            {
                var userSignal = signal as IUserDefinedFdtSignal;
                // Skips signals that are not user-defined FDT signals and those the helper reports
                // as equal to their original signal, so only changed signals are exported.
                if (userSignal == null || ExchangeHelper.EqualsOriginalSignal(userSignal))
                {
                    continue;
                }

                var signalData = new UserDefinedFieldbusSignalData();
                signalData.Device = userSignal.OriginalSignal.DeviceName;
                // Keeps the segment after the first '/', e.g. "Dev/Sig" gives "Sig" and "Dev/A/B"
                // gives "A"; a full name without '/' throws IndexOutOfRangeException.
                signalData.OriginalSignal = userSignal.OriginalSignal.FullName.Split('/')[1];
                // The original signal is recorded by system name, while NewSignal carries the user
                // signal's own name.
                signalData.NameLookupType = NameLookupType.SystemName;
                signalData.NewSignal = ((IIOSignal)userSignal).Name;
                // GetFdtSignalType throws ArgumentException for a data type outside its lists,
                // which aborts the whole export.
                signalData.SignalType = userSignal.DataType.GetFdtSignalType();
                signalData.BitOffset = (uint)userSignal.Offset;
                signalData.BitLength = (uint)userSignal.UsedBitWidth;
                data.UserDefinedFieldbusSignals.Add(signalData);
            }
            data.UserDefinedFieldbusSignals.Sort(UserDefinedFieldbusSignalDataComparer.Instance);
        }

        internal void ReadSwappedFieldbusSignals(ConnectionsData data, IEnumerable<IIOSignal> signals)
        {
            data.SwappedFieldbusSignals.Clear();
            foreach (IIOSignal signal in signals)
            {
                var userSignal = signal as IUserDefinedFdtSignal;
                // Only signals with a nonzero swapped byte count are exported.
                if (userSignal == null || userSignal.SwappedBytes == 0)
                {
                    continue;
                }

                data.SwappedFieldbusSignals.Add(new SwappedFieldbusSignalData
                {
                    Device = userSignal.DeviceName,
                    Signal = ExchangeHelper.GetSignalName(userSignal),
                    NameLookupType = ExchangeHelper.GetNameLookupType(userSignal),
                    ByteLength = userSignal.SwappedBytes
                });
            }
            data.SwappedFieldbusSignals.Sort(SwappedFieldbusSignalDataComparer.Instance);
        }

        internal void ReadAnalogKrcSignals(ConnectionsData data, ISignalConnectionService connectionService)
        {
            data.AnalogKrcSignals.Clear();
            foreach (IIOSignal signal in ExchangeHelper.GetSignalsByProvider(connectionService, "KrcIoAdapter"))
            {
                var analogSignal = signal as IAnalogKrcSignal;
                if (analogSignal == null)
                {
                    continue;
                }

                // signals of type INT with the default calibration factor are not exported
                if (analogSignal.DataType != IecType.INT || analogSignal.CalibrationFactor != 32767)
                {
                    // A signal is kept when its type is not INT or its factor differs from 32767,
                    // e.g. an INT with factor 1000 is exported while an INT with 32767 is not.
                    data.AnalogKrcSignals.Add(new AnalogKrcSignalData
                    {
                        Index = analogSignal.Index,
                        CalibrationFactor = analogSignal.CalibrationFactor,
                        DataType = analogSignal.DataType,
                        IOType = analogSignal.IOType
                    });
                }
            }
            // Sorted with a shared comparer so the exported list has a stable, repeatable order.
            data.AnalogKrcSignals.Sort(AnalogKrcSignalDataComparer.Instance);
        }
    }
}
