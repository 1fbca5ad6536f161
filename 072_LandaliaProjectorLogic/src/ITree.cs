/*
 * Tree contract: each node holds an item, links to its parent, adds children and searches by item
 * type.
 */
using System.Collections.Generic;

namespace Landalia.Projector.Logic
{
    public interface ITree<T>
    {
        IReadOnlyList<ITree<T>> Nodes { get; }
        ITree<T> Parent { get; }
        T Item { get; }

        ITree<T> AddNode(T nodeItem);

        IEnumerable<ITree<T>> FindNodes<NT>()
            where NT : class, T;
    }
}
