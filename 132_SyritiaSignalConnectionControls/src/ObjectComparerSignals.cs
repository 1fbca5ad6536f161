using System.Collections.Generic;
using System.ComponentModel;

// ReSharper disable once CheckNamespace
namespace Syritia.SignalConnection.Controls
{
    /// <summary> Comparer function to sort items by the specified property </summary>
    public class ObjectComparerSignals : IComparer<ConnectableSignal>
    {
        /// <summary>The connection control to get compare respectively sort implementation</summary>
        private IConnectionControl connectionCtrl;

        /// <summary>The current sorted column</summary>
        private string nameColumn;

        /// <summary>
        /// Passed to every compare call so one connection control can sort several views
        /// differently.
        /// </summary>
        private object targetControl;

        /// <summary>Initializes a new instance of the <see cref="ObjectComparerSignals" /> class.</summary>
        /// <param name="connectionControl">The connection control.</param>
        /// <param name="sortOrder">The sort order .</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="sender">The target control.</param>
        public ObjectComparerSignals(IConnectionControl connectionControl, ListSortDirection sortOrder,
            string columnName, object sender)
        {
            connectionCtrl = connectionControl;
            nameColumn = columnName;
            targetControl = sender;

            // Only the sign of the result changes with the direction; the column and target
            // control stay the same for the comparer's lifetime.
            sortDirection = sortOrder;
        }

        /// <summary>The sort direction</summary>
        ListSortDirection sortDirection;

        /// <summary>Compare two objects including the selected column name</summary>
        /// <param name="x">first object.</param>
        /// <param name="y">second object.</param>
        /// <returns>compare value</returns>
        public int Compare(ConnectableSignal x, ConnectableSignal y)
        {
            int result;
            // Sorting rules live in the connection control; this class only adapts them to
            // IComparer.
            result = connectionCtrl.Compare(nameColumn, targetControl, x, y);
            // Negation flips the order, e.g. an ascending result of 1 becomes -1.
            if (sortDirection == ListSortDirection.Descending)
                result = -result;

            return result;
        } // Compare
    }
}
