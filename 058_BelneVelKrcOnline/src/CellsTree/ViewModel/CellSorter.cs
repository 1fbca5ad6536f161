/*
 * Orders cell view models for display: current cells come first, cells with an empty Id come last,
 * and the rest are sorted by name ignoring case.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
    /// <summary>
    /// Class CellSorter.
    /// Implements the <see cref="IComparer" />
    /// </summary>
    /// <seealso cref="IComparer" />
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
        Justification = "Instantiated via dependency injection")]
    internal class CellSorter : IComparer
    {
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">X.</param>
        /// <param name="y">The y.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="ArgumentException">Wrong type</exception>
        public int Compare(object x, object y)
        {
            var cellX = x as CellInfoViewModel;
            var cellY = y as CellInfoViewModel;

            // Both arguments must be CellInfoViewModel instances; a null or any other type throws
            // ArgumentException instead of being ordered.
            if ((cellX == null) || (cellY == null))
            {
                throw new ArgumentException("Wrong type");
            }

            // Two current cells count as equal, so the sort decides their relative order.
            if (cellX.IsCurrent && cellY.IsCurrent)
            {
                return 0;
            }

            if (cellX.IsCurrent)
            {
                return -1;
            }

            if (cellY.IsCurrent)
            {
                return 1;
            }

            // Among non-current cells, an empty Id pushes a cell behind any cell whose Id is set.
            if (cellX.Id == string.Empty && cellY.Id == string.Empty)
            {
                return 0;
            }

            if (cellX.Id == string.Empty)
            {
                return 1;
            }

            if (cellY.Id == string.Empty)
            {
                return -1;
            }

            // Only non-current cells with non-empty Ids reach here; for example "beta" against
            // "Alpha" gives a positive result, so Alpha sorts first regardless of case.
            return string.Compare(cellX.Name, cellY.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
