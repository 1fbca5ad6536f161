using System;
using System.Collections.Generic;
using System.ComponentModel;

// ReSharper disable once CheckNamespace
namespace Syritia.SignalConnection.Controls
{
    /// <summary> Comparer function to sort items by the specified property </summary>
    public class ObjectComparerConnections : IComparer<ConnectedItem>
    {
        /// <summary>
        /// Only fixed at construction; a new comparer is needed to flip the direction.
        /// </summary>
        private ListSortDirection sortDirection;

        private readonly IConnectionControl connectionCtrl;
        private readonly string nameColumn;
        private readonly object targetControl;

        /// <summary>Initializes a new instance of the <see cref="ObjectComparerConnections" /> class.</summary>
        /// <param name="connectionControl">The connection control.</param>
        /// <param name="sortOrder">The sort order .</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="sender">The target control.</param>
        public ObjectComparerConnections(IConnectionControl connectionControl, ListSortDirection sortOrder,
            string columnName, object sender)
        {
            connectionCtrl = connectionControl;
            nameColumn = columnName;
            targetControl = sender;

            sortDirection = sortOrder;
        }

        /// <summary>Compare two objects including the selected column name</summary>
        /// <param name="x">first connected item.</param>
        /// <param name="y">second connected item.</param>
        /// <returns>compare value</returns>
        public int Compare(ConnectedItem x, ConnectedItem y)
        {
            int result;
            ConnectableSignal sig1;
            ConnectableSignal sig2;

            // A column name starting with "1#" (any case) sorts by the source side of each
            // connection; every other name sorts by the destination side.
            if (nameColumn.StartsWith("1#", StringComparison.OrdinalIgnoreCase))
            {
                sig1 = x.ItemSource;
                sig2 = y.ItemSource;
            }
            else
            {
                sig1 = x.ItemDestination;
                sig2 = y.ItemDestination;
            }

            // The same column name is passed on, so the connection control can tell which column
            // of which side to compare.
            result = connectionCtrl.Compare(nameColumn, targetControl, sig1, sig2);
            // Descending order negates the ascending result, so the control only implements one
            // direction.
            if (sortDirection == ListSortDirection.Descending)
                result = -result;

            return result;
        }
    } // ObjectComparerConnections
}
