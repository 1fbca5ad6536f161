/*
 * Sorts swapped fieldbus signal data by device and then by signal, both with invariant-culture
 * string comparison, through one shared comparer instance created on first use.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing swapped fieldbus signal data.
    /// </summary>
    public class SwappedFieldbusSignalDataComparer : IComparer<SwappedFieldbusSignalData>
    {
        private static SwappedFieldbusSignalDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static SwappedFieldbusSignalDataComparer Instance
        {
            get
            {
                // The ?? assignment creates the comparer on the first read and returns that same
                // object on every later read.
                return instance ?? (instance = new SwappedFieldbusSignalDataComparer());
            }
        }

        public int Compare(SwappedFieldbusSignalData x, SwappedFieldbusSignalData y)
        {
            var result = String.Compare(x.Device, y.Device, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            // Signal only decides the order among entries of the same device.
            return String.Compare(x.Signal, y.Signal, StringComparison.InvariantCulture);
        }
    }
}
