/*
 * Sorts connection data by source provider, then source signal, then target provider, then target
 * signal, each compared with invariant-culture string rules, through one shared comparer instance.
 * The system-name fields are not consulted, so two connections with the same four names but
 * different system names compare as equal.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods or comparing connection data.
    /// </summary>
    public class ConnectionDataComparer : IComparer<ConnectionData>
    {
        private static ConnectionDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static ConnectionDataComparer Instance
        {
            get
            {
                return instance ?? (instance = new ConnectionDataComparer());
            }
        }

        public int Compare(ConnectionData x, ConnectionData y)
        {
            // Each later key only matters when all earlier keys tie: FromProvider "A" against "B"
            // gives a negative result whatever the signals are, and a null string sorts before any
            // non-null one.
            var result = String.Compare(x.FromProvider, y.FromProvider, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            result = String.Compare(x.FromSignal, y.FromSignal, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            result = String.Compare(x.ToProvider, y.ToProvider, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            return String.Compare(x.ToSignal, y.ToSignal, StringComparison.InvariantCulture);
        }
    }
}
