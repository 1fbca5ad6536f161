/*
 * Describes connections for the field-bus diff from either the left or the right side. Each side
 * has its own predicate that picks the base signal of a connection, and the other signal becomes
 * the target. Each destination description carries a callback that makes property-difference text
 * for Krc signals through the signal resources merger, using the comparer result of the match.
 * Connection equality is passed to a FieldBusConnectionsComparer built on the same merger. A
 * device-name lookup on the target both groups diff lines and decides whether two connections lead
 * to the same device.
 */
using System;
using BelneVel.FieldbusMerge.ModelConnections;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.Utils
{
    public class ConnectionInformationProvider<T> : IConnectionInformationProvider<T> where T: ISignal
    {
        private readonly FieldBusConnectionsComparer<T> fieldBusConnectionsComparer;
        private readonly Predicate<T> isLeftBaseSignal;
        private readonly Predicate<T> isRightBaseSignal;
        private readonly ISignalResourceProvider<T> signalResourceProvider;

        /// <summary>
        /// GetDestinationInfo applies these predicates, and a connection where neither signal
        /// passes gets no description.
        /// </summary>
        internal ConnectionInformationProvider(ISignalResourceProvider<T> signalResourceProvider, Predicate<T> isLeftBaseSignal, Predicate<T> isRightBaseSignal)
        {
            this.signalResourceProvider = signalResourceProvider;
            this.fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(signalResourceProvider.SignalResourcesMerger);
            this.isLeftBaseSignal = isLeftBaseSignal;
            this.isRightBaseSignal = isRightBaseSignal;
        }

        public ConnectionDestinationDescription<T> GetDestinationInfoLeft(IConnection<T> connection, FieldBusConnectionsComparerResult fieldBusConnectionsComparerResult)
        {
            return GetDestinationInfo(connection, fieldBusConnectionsComparerResult, isLeftBaseSignal);
        }

        public ConnectionDestinationDescription<T> GetDestinationInfoRight(IConnection<T> connection, FieldBusConnectionsComparerResult fieldBusConnectionsComparerResult)
        {
            return GetDestinationInfo(connection, fieldBusConnectionsComparerResult, isRightBaseSignal);
        }

        public String GetGroupName(ConnectionDestinationDescription<T> connectionDestinationDescription)
        {
            return signalResourceProvider.GetSignalDeviceName(connectionDestinationDescription.Target);
        }

        public FieldBusConnectionsComparerResult IsSame(IConnection<T> connectionX, IConnection<T> connectionY)
        {
            return fieldBusConnectionsComparer.IsSameConnection(connectionX, connectionY);
        }

        public bool IsSameBaseSignalSameDestinationDevice(IConnection<T> leftConn, IConnection<T> rightConn)
        {
            // A ConnectionCache wrapper builds its description once and reuses it, which matters
            // because the analyzer calls this method for many left-right pairs. A plain
            // connection, or a cache that returns null, gets a freshly built description.
            var leftDestInfo = (leftConn as ConnectionCache<T>)?.GetDestinationInfo(c => GetDestinationInfo(c, FieldBusConnectionsComparerResult.Connection, isLeftBaseSignal)) ??
                          GetDestinationInfo(leftConn, FieldBusConnectionsComparerResult.Connection, isLeftBaseSignal);
            var rightDestInfo = (rightConn as ConnectionCache<T>)?.GetDestinationInfo(c => GetDestinationInfo(c, FieldBusConnectionsComparerResult.Connection, isRightBaseSignal)) ??
                          GetDestinationInfo(rightConn, FieldBusConnectionsComparerResult.Connection, isRightBaseSignal);

            // True only when both base signals are the same signal and both targets belong to
            // devices of the same name, compared ordinally, with two null names counting as equal.
            return leftDestInfo.Source.IsSame(rightDestInfo.Source) && string.Equals(GetSignalDeviceName(leftDestInfo), GetSignalDeviceName(rightDestInfo));
        }

        private ConnectionDestinationDescription<T> GetDestinationInfo(IConnection<T> conn, FieldBusConnectionsComparerResult comparerResult, Predicate<T> isBaseSignal)
        {
            // Signal1 is checked first, so when both signals pass, Signal1 is the source and
            // Signal2 the target. The comparer result is captured in the callback, so the text
            // made later reflects the match that created the description.
            if (isBaseSignal(conn.Signal1))
            {
                return new ConnectionDestinationDescription<T>(conn.Signal1, conn.Signal2, (signal, src) => GetKrcDifferenceInformation(src, signal, comparerResult));
            }

            if (isBaseSignal(conn.Signal2))
            {
                return new ConnectionDestinationDescription<T>(conn.Signal2, conn.Signal1, (signal, src) => GetKrcDifferenceInformation(src, signal, comparerResult));
            }

            return null;
        }

        private String GetKrcDifferenceInformation(Boolean isSource, T signal, FieldBusConnectionsComparerResult comparerResult)
        {
            // A non-Krc signal, or a provider without a merger, gives an empty string; otherwise
            // isSource chooses source or target property text.
            if (signal.IsKrcSignal && signalResourceProvider.SignalResourcesMerger != null)
            {
                if (isSource == false)
                {
                    return signalResourceProvider.SignalResourcesMerger.GenerateTargetPropertiesInformation(signal, comparerResult);
                }

                return signalResourceProvider.SignalResourcesMerger.GenerateSourcePropertiesInformation(signal, comparerResult);
            }

            return string.Empty;
        }

        private string GetSignalDeviceName(ConnectionDestinationDescription<T> connectionDestinationDescription)
        {
            return signalResourceProvider.GetSignalDeviceName(connectionDestinationDescription.Target);
        }
    }
}
