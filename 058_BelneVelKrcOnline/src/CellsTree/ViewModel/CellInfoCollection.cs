using BelneVel.CoreUtil.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.KrcOnline.CellsTree.ViewModel
{
    /// <summary>
    /// Class CellInfoCollection.
    /// Implements the <see cref="ObservableKeyedCollection{String, CellInfoViewModel}" />
    /// </summary>
    /// <seealso cref="ObservableKeyedCollection{String, CellInfoViewModel}" />
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix",
        Justification = "false warning.")]
    public class CellInfoCollection : ObservableKeyedCollection<string, CellInfoViewModel>
    {
        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override string GetKeyForItem(CellInfoViewModel item)
        {
            // Cells are keyed by Name, so two cells with the same name cannot both be held.
            // Renaming a cell does not re-key it in the collection.
            return item.Key;
        }
    }
}
