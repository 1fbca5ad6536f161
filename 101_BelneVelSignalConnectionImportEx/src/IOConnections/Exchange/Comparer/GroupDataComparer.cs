/*
 * Sorts group data by provider name and then by display name, using invariant-culture string
 * comparison through one lazily created shared instance.
 */
using System;
using System.Collections.Generic;

using BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Data;

namespace BelneVel.SignalConnection.ImportExportWizards.IOConnections.Exchange.Comparer
{
    /// <summary>
    /// Provides static methods for comparing group data.
    /// </summary>
    public class GroupDataComparer : IComparer<GroupData>
    {
        private static GroupDataComparer instance;

        /// <summary>
        /// Returns an instance of this class.
        /// </summary>
        public static GroupDataComparer Instance
        {
            get
            {
                return instance ?? (instance = new GroupDataComparer());
            }
        }

        public int Compare(GroupData x, GroupData y)
        {
            var result = String.Compare(x.ProviderName, y.ProviderName, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            // Reached only when the provider names tie; two groups of the same provider named "G1"
            // and "G2" give a negative result, so "G1" sorts first.
            return String.Compare(x.DisplayName, y.DisplayName, StringComparison.InvariantCulture);
        }
    }
}
