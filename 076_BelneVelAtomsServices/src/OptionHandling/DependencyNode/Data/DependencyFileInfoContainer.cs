/*
 * Wraps any reference object with the DependencyFileInfo describing its dependencies, and adds
 * queries over lists of such wrappers. Entries with an empty node collection count as common, the
 * rest as versioned, so those two filters split a list into complementary parts. Other queries
 * gather distinct node data across entries or pick the reference objects whose nodes match a given
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode.Data
{
    public static class DependencyFileInfoContainerListExtensions
    {
        public static IEnumerable<T> GetCommonReferenceClasses<T>(this IEnumerable<DependencyFileInfoContainer<T>> source)
        {
            return source.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Count == 0)
                .Select(x => x.ReferenceClass);
        }

        /// <summary>
        /// Keeps first occurrences in encounter order, comparing with the node types' own Equals;
        /// e.g. option "A" then option "a" yields one entry, since option names compare
        /// case-insensitively. Entries with a null DependencyFileInfo are skipped, and each
        /// candidate is checked against the whole result, so cost grows quadratically.
        /// </summary>
        public static IList<DependencyNodeData> GetDistinctDependencyNodeData<T>(this IList<DependencyFileInfoContainer<T>> source)
        {
            var dependencyNodeDatas = new List<DependencyNodeData>();

            foreach (var listEntry in source.Where(x => x.DependencyFileInfo != null))
            {
                foreach (var dependencyNodeData in listEntry.DependencyFileInfo.DependencyNodeDatas)
                {
                    var comparingNodeData = dependencyNodeData;
                    if (dependencyNodeDatas.Any(depNode => depNode.Equals(comparingNodeData)) == false)
                    {
                        dependencyNodeDatas.Add(comparingNodeData);
                    }
                }
            }

            return dependencyNodeDatas;
        }

        public static IEnumerable<DependencyFileInfoContainer<T>> GetCommonDependencyFileInfoContainers<T>(this IEnumerable<DependencyFileInfoContainer<T>> source)
        {
            return source.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Count == 0);
        }

        public static IEnumerable<DependencyFileInfoContainer<T>> GetVersionedDependencyFileInfoContainers<T>(this IEnumerable<DependencyFileInfoContainer<T>> source)
        {
            return source.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Any());
        }

        /// <summary>
        /// Matches by Equals, so a platform node with a null version does not match one for the
        /// same controller that carries a version.
        /// </summary>
        public static IEnumerable<T> GetReferenceClassesByDependencyNodeData<T>(this IEnumerable<DependencyFileInfoContainer<T>> source, DependencyNodeData dependencyNodeData)
        {
            return source.Where(x => x.DependencyFileInfo.DependencyNodeDatas.Any(node => node.Equals(dependencyNodeData)))
                .Select(x => x.ReferenceClass);
        }
    }

    public class DependencyFileInfoContainer<T>
    {
        public DependencyFileInfoContainer(DependencyFileInfo dependencyFileInfo, T referenceClass)
        {
            this.DependencyFileInfo = dependencyFileInfo;
            this.ReferenceClass = referenceClass;
        }

        public DependencyFileInfo DependencyFileInfo { get; private set; }

        public T ReferenceClass { get; private set; }
    }
}
