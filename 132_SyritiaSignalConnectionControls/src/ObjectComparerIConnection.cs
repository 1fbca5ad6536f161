/*
 * Orders connections for a sortable list by a column name. It looks up provider display names and
 * signal data and IO types through the signal connection service for the columns that need them.
 * Compare picks one key per column, compares it in ascending order, and then flips the sign for a
 * descending sort. An unrecognized column yields 0, so every pair compares equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.SignalConnection.Controls {
    public class ObjectComparerIConnection : IComparer<IConnection> {
        private ListSortDirection sortDirection;
        private ISignalConnectionService signalConnectionService;
        private string nameColumn;
        public ObjectComparerIConnection(ISignalConnectionService signalConnectionService, ListSortDirection sortOrder, string columnName) {
            this.signalConnectionService = signalConnectionService; 
            this.nameColumn = columnName;
            sortDirection = sortOrder;
        }
        /// <summary>
        /// Column names are matched exactly and case-sensitively. Text keys use current-culture
        /// comparison, so the order of names and types can differ between UI cultures.
        /// </summary>
        public int Compare(IConnection x, IConnection y) {
            int result = 0;
            switch(nameColumn) {
                case "Validity": result = x.Error.CompareTo(y.Error); break;
                case "From": result = String.Compare(ProviderName(x.From), ProviderName(y.From), StringComparison.CurrentCulture); break;
                case "To": result = String.Compare(ProviderName(x.To), ProviderName(y.To), StringComparison.CurrentCulture); break;
                case "SignalFrom": result = String.Compare(x.From.DisplayPath, y.From.DisplayPath, StringComparison.CurrentCulture); break;
                case "SignalTo": result = String.Compare(x.To.DisplayPath, y.To.DisplayPath, StringComparison.CurrentCulture); break;
                case "TypeFrom": result = String.Compare(GetDataType(x.From), GetDataType(y.From), StringComparison.CurrentCulture); break;
                case "TypeTo": result = String.Compare(GetDataType(x.To), GetDataType(y.To), StringComparison.CurrentCulture); break;
                case "IOFrom": result = GetIOType(x.From).CompareTo(GetIOType(y.From)); break;
                case "IOTo": result = GetIOType(x.To).CompareTo(GetIOType(y.To)); break;
            }   
            // Negating after the switch lets each case be written for ascending order only. A
            // result of 0 stays 0 in either direction.
            if(sortDirection == ListSortDirection.Descending) { 
                result = -result;
            }
            return result;
        }
        /// <summary>
        /// Falls back to the signal's provider system name when the service returns no provider, so
        /// connections to unregistered providers still sort by some text.
        /// </summary>
        private string ProviderName(ConnectedSignal signal) {
            ISignalProvider provider = signalConnectionService.GetSignalProvider(signal.SignalProviderSystemName);
            if(provider == null) {
                return signal.SignalProviderSystemName;
            }
            return provider.DisplayName;
        }
        /// <summary>
        /// A signal the service cannot resolve sorts as the text name of IecType.Unknown and is
        /// grouped among the other type names rather than failing.
        /// </summary>
        private string GetDataType(ConnectedSignal signal) {
            ConnectableSignal connectableSignal = signalConnectionService.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
            if(connectableSignal != null) {
                return connectableSignal.DataType.ToString();
            }
            return IecType.Unknown.ToString();
        }
        /// <summary>
        /// Only Input and Output pass through. Any other IO type, or an unresolved signal, becomes
        /// Unknown, so all of these sort together at Unknown's position in the enum order.
        /// </summary>
        private IOType GetIOType(ConnectedSignal signal) {
            ConnectableSignal connectableSignal = signalConnectionService.GetConnectableSignal(signal.SignalSystemName, signal.SignalProviderSystemName);
            if(connectableSignal != null) {
                switch(connectableSignal.IOType) {
                    case IOType.Input : return IOType.Input;
                    case IOType.Output: return IOType.Output;
                }
            }
            return IOType.Unknown;
        }
    }
}
