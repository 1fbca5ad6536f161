namespace BelneVel.AtomsServices.Algorithms.TopologicalSorting;

// An interface for defining a topological sort
internal interface ITopSorter<T>
{
    // Add and remove items
    void AddItem(T item);
    /// <summary>
    /// Removes an item from the set being sorted.
    /// </summary>
    void RemoveItem(T item);

    // Clear all items
    void Clear();

    // Run the topological sort; return the sorted items and true, or
    // return null an false if the sort encountered a circular reference.
    TopSorter<T>.TopSortResult Run(TopSorter<T>.TopSortCallback callback);

    // Indexer gives us the sorted list (after calling Run, that is).
    T this[int index] { get; }
}
