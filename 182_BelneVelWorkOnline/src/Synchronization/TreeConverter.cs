/*
 * Reduces a set of modifications to the current paths of those directory modifications that have
 * no ancestor among the other directory modifications; file modifications are ignored.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;

    /// <summary>
    /// Converts the internal tree of modifications to a list of root directory paths.
    /// </summary>
    public class TreeConverter
    {
        public static IList<string> FlattenRootNodes(IEnumerable<Modification> modifications)
        {
            var rootNodes = new HashSet<DirectoryModification>(modifications.OfType<DirectoryModification>());
            var directoriesWithoutRootDirectories = new HashSet<DirectoryModification>(rootNodes);
            var queue = new Queue<DirectoryModification>(rootNodes);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();

                // A node stays only if no node left in the set lies on its Parent chain. For
                // example, for a, a\b and a\b\c, both a\b and a\b\c are removed because a remains,
                // leaving only a.
                if (directoriesWithoutRootDirectories.Any(parentCandidate => IsAncestorOf(parentCandidate, current)))
                {
                    directoriesWithoutRootDirectories.Remove(current);
                }
            }

            return directoriesWithoutRootDirectories.Select(m => m.CurrentPath).ToList();
        }

        internal static bool IsAncestorOf(DirectoryModification parent, DirectoryModification ancestor)
        {
            // Walks up from ancestor's Parent rather than from ancestor itself, so a node never
            // matches itself; nodes are compared by reference.
            for (DirectoryModification current = ancestor.Parent; current != null; current = current.Parent)
            {
                if ((object)parent == current)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
