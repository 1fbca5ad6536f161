/*
 * Orders connectable signal data for sorting, first by name and then by data type, through one
 * lazily created shared comparer instance. IOType plays no part, so two entries that differ only
 * in IO type compare as equal here.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing connectable signal data.
    /// </summary>
    public class ConnectableSignalDataComparer : IComparer<ConnectableSignalData>
    {
        /// <summary>
        /// Holds the shared comparer; it stays null until Instance is first read.
        /// </summary>
        private static ConnectableSignalDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static ConnectableSignalDataComparer Instance
        {
            get
            {
                return instance ?? (instance = new ConnectableSignalDataComparer());
            }
        }

        public int Compare(ConnectableSignalData x, ConnectableSignalData y)
        {
            var result = String.Compare(x.Name, y.Name, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            return x.DataType.CompareTo(y.DataType);
        }
    }
}
