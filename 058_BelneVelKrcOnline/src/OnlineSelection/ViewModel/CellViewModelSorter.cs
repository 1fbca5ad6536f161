#pragma warning disable 1591
using System;
using System.Collections;
using BelneVel.KrcOnline.OnlineSelectionControl.ViewModel;

namespace BelneVel.KrcOnline.OnlineSelection.ViewModel
{
    /// <summary>
    /// sorting of <see cref="CellViewModel"/>s
    /// </summary>
    internal class CellViewModelSorter : IComparer
    {
        /// <summary>
        /// Cells with an empty Id go to the end. Others sort by name, ordinal and case-insensitive,
        /// e.g. "b", "", "A" becomes "A", "b", "". Non-cell items throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            var cell1 = x as CellViewModel;
            var cell2 = y as CellViewModel;

            if (cell1 == null || cell2 == null)
            {
                throw new ArgumentException("Wrong type");
            }

            if (cell1.Id == string.Empty && cell2.Id == string.Empty)
            {
                return 0;
            }

            if (cell1.Id == string.Empty)
            {
                // insert empty cell to the end of the list
                return 1;
            }

            if (cell2.Id == string.Empty)
            {
                // insert empty cell to the end of the list
                return -1;
            }

            return string.Compare(cell1.Name, cell2.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
