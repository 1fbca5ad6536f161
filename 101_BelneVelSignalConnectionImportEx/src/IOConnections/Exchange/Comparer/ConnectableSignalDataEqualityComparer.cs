/*
 * Decides whether two connectable signal data entries describe the same signal, for use in
 * hash-based sets and lookups, through one shared comparer instance. Unlike the sorting comparer,
 * equality also needs a matching IOType, so entries with the same name and data type but different
 * IO types are kept apart.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing connectable signal data.
    /// </summary>
    public class ConnectableSignalDataEqualityComparer : IEqualityComparer<ConnectableSignalData>
    {
        private static ConnectableSignalDataEqualityComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static ConnectableSignalDataEqualityComparer Instance
        {
            get
            {
                return instance ?? (instance = new ConnectableSignalDataEqualityComparer());
            }
        }

        public bool Equals(ConnectableSignalData x, ConnectableSignalData y)
        {
            // The checks run in the order name, data type, IO type and stop at the first mismatch;
            // two null names count as equal.
            var isEqual = String.Equals(x.Name, y.Name, StringComparison.InvariantCulture);
            if (isEqual == false)
            {
                return false;
            }

            isEqual = x.DataType.Equals(y.DataType);
            if (isEqual == false)
            {
                return false;
            }

            isEqual = x.IOType.Equals(y.IOType);
            if (isEqual == false)
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(ConnectableSignalData obj)
        {
            // Combines the hashes of the same three fields that Equals compares.
            return obj.Name.GetHashCode() ^ obj.DataType.GetHashCode() ^ obj.IOType.GetHashCode();
        }
    }
}
