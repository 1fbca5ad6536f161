/*
 * Sorts user-defined fieldbus signal data by device, then original signal, then bit offset,
 * through one shared comparer instance; the two strings use invariant-culture comparison.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing user defined fieldbus signal data.
    /// </summary>
    public class UserDefinedFieldbusSignalDataComparer : IComparer<UserDefinedFieldbusSignalData>
    {
        private static UserDefinedFieldbusSignalDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static UserDefinedFieldbusSignalDataComparer Instance
        {
            get
            {
                return instance ?? (instance = new UserDefinedFieldbusSignalDataComparer());
            }
        }

        public int Compare(UserDefinedFieldbusSignalData x, UserDefinedFieldbusSignalData y)
        {
            var result = String.Compare(x.Device, y.Device, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            result = String.Compare(x.OriginalSignal, y.OriginalSignal, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            // Bit offset breaks ties as a number, not as text: with equal device and original
            // signal, offsets 3 and 8 give a negative result, so offset 3 comes first, where a
            // string comparison would put "10" before "3".
            return x.BitOffset.CompareTo(y.BitOffset);
        }
    }
}
