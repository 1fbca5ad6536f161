using BelneVel.Diagnostics.CellDiagnosticsControl;
using System;
using System.Collections.Generic;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     Comparer for comparing <see cref="DataSourceNode"/>s by their <see cref="DataSourceNode.DisplayName"/>.
    /// </summary>
    public class DataSourceNodeDisplayNameComparer : IComparer<DataSourceNode>
    {
        /// <summary>
        ///     Compares two <paramref name="x"/> and <paramref name="y"/> by
        ///     their <see cref="DataSourceNode.DisplayName"/> values.
        /// </summary>
        /// <param name="x"> The x. </param>
        /// <param name="y"> The y. </param>
        /// <remarks>
        ///     <c>null</c> values of x or y are less than non-null values and
        ///     two <c>null</c> values are equal.
        /// </remarks>
        public int Compare(DataSourceNode x, DataSourceNode y)
        {
            // Case is ignored using the invariant culture. A null node compares like a node whose
            // DisplayName is null, and both sort below any non-null name.
            return string.Compare(x?.DisplayName, y?.DisplayName, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
