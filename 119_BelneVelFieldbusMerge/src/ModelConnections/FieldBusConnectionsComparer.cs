/*
 * Decides whether two collections of signal connections match and, if not, how badly, as a
 * FieldBusConnectionsComparerResult. HasSameConnections requires equal counts. It then looks for
 * every target connection among the source connections, and every source connection among the
 * target ones, through HasConnection. HasConnection rates each pair with IsSameConnection, which
 * rates signal pairs with IsSameSignal. Ratings are combined with Math.Max, so a larger enum value
 * is a worse outcome, and the search stops as soon as the combined rating is Connection.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections
{
    internal class FieldBusConnectionsComparer<T> where T : ISignal
    {
        /// <summary>
        /// May be null; signals that pass IsSame are then rated Equal without any resource
        /// comparison.
        /// </summary>
        private readonly ISignalResourcesMerger <T> signalResourcesMerger;

        public FieldBusConnectionsComparer(ISignalResourcesMerger <T> signalResourcesMerger)
        {
            this.signalResourcesMerger = signalResourcesMerger;
        }

        public FieldBusConnectionsComparerResult HasSameConnections(IEnumerable<IConnection<T>> targetConnections, IEnumerable<IConnection<T>> sourceConnections)
        {
            // Two empty inputs pass the count check, skip both loops and return Equal.
            var targetConnectionList = targetConnections.ToList();
            var sourceConnectionList = sourceConnections.ToList();

            if (targetConnectionList.Count != sourceConnectionList.Count)
            {
                return FieldBusConnectionsComparerResult.Connection;
            }

            var retVal = FieldBusConnectionsComparerResult.Equal;

            // The connection's own index is the preferred start, so lists in the same order match
            // on the first try.
            for (int c1Index = 0; c1Index < targetConnectionList.Count; ++c1Index)
            {
                var c1 = targetConnectionList[c1Index];
                retVal = (FieldBusConnectionsComparerResult)System.Math.Max((int)retVal, (int)this.HasConnection(sourceConnectionList, c1, false, c1Index));

                if (retVal == FieldBusConnectionsComparerResult.Connection)
                {
                    return retVal;
                }
            }

            // The reverse pass finds source connections that no target connection matched. For
            // example, target [A, A] against source [A, B] passes the forward pass, but here B is
            // not rated Equal.
            for (int c2Index = 0; c2Index < sourceConnectionList.Count; ++c2Index)
            {
                var c2 = sourceConnectionList[c2Index];
                retVal = (FieldBusConnectionsComparerResult)System.Math.Max((int)retVal, (int)this.HasConnection(targetConnectionList, c2, true, c2Index));

                if (retVal == FieldBusConnectionsComparerResult.Connection)
                {
                    return retVal;
                }
            }

            return retVal;
        }

        public FieldBusConnectionsComparerResult IsSameConnection(IConnection<T> targetConnection, IConnection<T> sourceConnection)
        {
            // The straight pairing is tried first; if Signal1 already differs by identity, Signal2
            // is skipped and sig22 stays Connection.
            var sig11 = this.IsSameSignal(targetConnection.Signal1, sourceConnection.Signal1);
            var sig22 = FieldBusConnectionsComparerResult.Connection;

            if (sig11 != FieldBusConnectionsComparerResult.Connection)
            {
                sig22 = this.IsSameSignal(targetConnection.Signal2, sourceConnection.Signal2);
            }

            if (sig11 == FieldBusConnectionsComparerResult.Equal && sig22 == FieldBusConnectionsComparerResult.Equal)
            {
                return FieldBusConnectionsComparerResult.Equal;
            }

            // The crossed pairing lets a connection whose ends are stored in swapped order still
            // count as Equal.
            var sig12 = this.IsSameSignal(targetConnection.Signal1, sourceConnection.Signal2);
            var sig21 = FieldBusConnectionsComparerResult.Connection;

            if (sig12 != FieldBusConnectionsComparerResult.Connection)
            {
                sig21 = this.IsSameSignal(targetConnection.Signal2, sourceConnection.Signal1);
            }

            if (sig12 == FieldBusConnectionsComparerResult.Equal && sig21 == FieldBusConnectionsComparerResult.Equal)
            {
                return FieldBusConnectionsComparerResult.Equal;
            }

            // Each pairing is rated by its worse signal (Max), and the better of the two pairings
            // (Min) is returned.
            return (FieldBusConnectionsComparerResult)System.Math.Min(System.Math.Max((int)sig11, (int)sig22), System.Math.Max((int)sig12, (int)sig21));
        }

        /// <summary>
        /// Returns Equal at the first fully matching candidate, otherwise the Max over all
        /// candidates. The scan starts at preferStartPosition and wraps to index 0, so each index
        /// is tried once. checkSource keeps the target-side connection as the first argument of
        /// IsSameConnection, because the resource lookup behind HasSameInformation treats target
        /// and source signals differently.
        /// </summary>
        private FieldBusConnectionsComparerResult HasConnection(List<IConnection<T>> connections, IConnection<T> conn, bool checkSource, int preferStartPosition)
        {
            var retVal = FieldBusConnectionsComparerResult.Equal;

            for (var index = preferStartPosition; index < connections.Count; ++index)
            {
                var conn2 = connections[index];
                var sameConnection = (int)(checkSource ? this.IsSameConnection(conn2, conn) : this.IsSameConnection(conn, conn2));

                if (sameConnection == (int)FieldBusConnectionsComparerResult.Equal)
                {
                    return FieldBusConnectionsComparerResult.Equal;
                }

                retVal = (FieldBusConnectionsComparerResult)System.Math.Max((int)retVal, sameConnection);
            }

            for (var index = 0; index < preferStartPosition; ++index)
            {
                var conn2 = connections[index];
                var sameConnection = (int)(checkSource ? this.IsSameConnection(conn2, conn) : this.IsSameConnection(conn, conn2));

                if (sameConnection == (int)FieldBusConnectionsComparerResult.Equal)
                {
                    return FieldBusConnectionsComparerResult.Equal;
                }

                retVal = (FieldBusConnectionsComparerResult)System.Math.Max((int)retVal, sameConnection);
            }

            return retVal;
        }

        private FieldBusConnectionsComparerResult IsSameSignal(T targetSignal, T sourceSignal)
        {
            // An identity mismatch ranks as Connection before any resource comparison.
            if (!targetSignal.IsSame(sourceSignal))
            {
                return FieldBusConnectionsComparerResult.Connection;
            }

            return this.signalResourcesMerger == null ? FieldBusConnectionsComparerResult.Equal : this.signalResourcesMerger.HasSameInformation(targetSignal, sourceSignal);
        }
    }
}
