using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Contracts.DeviceInfo;

namespace BelneVel.WorkVisual.Trace.Config.Util.Extensions
{
    /// <summary>
    /// Provides extension methods for sequences that implement <see cref="IEnumerable{T}"/> 
    /// interface.
    /// </summary>
    public static class LinqExtensions
    {
        /// <summary>
        /// Groups the elements of <paramref name="source"/> into ranges of numbers based on an id-follow relation.
        /// </summary>
        /// <param name="source">Source to select group from</param>
        /// <returns>Returns an id ranges.</returns>
        public static IEnumerable<IEnumerable<int>> GroupIdFollowingRanges(this IEnumerable<int> source)
        {
            // Input is taken in the given order and never sorted, so unsorted or repeated ids
            // start new ranges.
            using (var e = source.GetEnumerator())
            {
                if (e.MoveNext())
                {
                    // An empty source yields no groups at all, not one empty group.
                    var list = new List<int> { e.Current };
                    var lastId = e.Current;

                    while (e.MoveNext())
                    {
                        // Only a step of exactly one continues a range, so duplicates split it:
                        // 1,2,2,3 gives [1,2], [2,3]. At int.MaxValue the addition overflows
                        // silently in unchecked context.
                        if (lastId + 1 == e.Current)
                        {
                            list.Add(e.Current);
                        }
                        else
                        {
                            // Emits the finished range before starting a new one; 1,2,3,7,8 yields
                            // [1,2,3] then [7,8].
                            yield return list;
                            list = new List<int> { e.Current };
                        }

                        lastId = e.Current;
                    }

                    // The last range is emitted after the loop, since no break follows it.
                    yield return list;
                }
            }
        }

        /// <summary>
        /// Returns the first sorted element of a sequence or a default value if the source is empty or the first element cannot be found.
        /// </summary>
        /// <param name="configurations">The configurations.</param>
        /// <returns>The first sorted element of a <see cref="List{T}"/> or <see cref="TraceConfigurationFileInformation"/>/></returns>
        public static TraceConfigurationFileInformation SortedFirstOrDefault(this IEnumerable<TraceConfigurationFileInformation> configurations)
        {
            // Sorting by type first means the display name only decides between entries of the
            // same type; returns null for an empty sequence.
            return configurations.OrderBy(x => x.TraceConfigurationType).ThenBy(x => x.DisplayName).FirstOrDefault();
        }

        /// <summary>
        /// Refreshes the refresh target with the refresh source
        /// </summary>
        /// <param name="refreshTarget">The refresh target.</param>
        /// <param name="refreshSource">The refresh source.</param>
        /// <exception cref="System.ArgumentNullException">
        /// refreshTarget
        /// or
        /// refreshSource
        /// </exception>
        public static void Refresh(
            [NotNull] this IList<TraceConfigurationFileInformation> refreshTarget,
            [NotNull] IList<TraceConfigurationFileInformation> refreshSource)
        {
            if (refreshTarget == null)
            {
                throw new ArgumentNullException("refreshTarget");
            }

            if (refreshSource == null)
            {
                throw new ArgumentNullException("refreshSource");
            }

            var configInfoComparer = new ConfigInfoComparer();

            // Both differences are computed and materialised before the target is touched, so
            // mutating the target cannot disturb the enumeration.
            var toAdd = refreshSource.Except(refreshTarget, configInfoComparer).ToList();
            var toRemove = refreshTarget.Except(refreshSource, configInfoComparer).ToList();

            // Adds happen before removals; on an observable collection the view briefly holds both
            // old and new entries.
            toAdd.ForEach(refreshTarget.Add);
            // Remove uses the list's own equality, not the comparer, so the instances found in the
            // target are the ones removed.
            toRemove.ForEach(configInfo => refreshTarget.Remove(configInfo));
        }

        /// <summary>
        /// Determines whether the source sequence contains an element of the same type as required by <paramref name="item"/>.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if the source contains the equivalent element; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public static bool HasEquivalent(
            [NotNull] this IEnumerable<TraceConfigurationFileInformation> source,
            [NotNull] TraceConfigurationFileInformation item)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Equivalence means display name, file name and type all match; Equals throws if an
            // element has a null display name or file name.
            return source.Any(t => t.DisplayName.Equals(item.DisplayName)
                                                && t.FileName.Equals(item.FileName)
                                                && t.TraceConfigurationType.Equals(item.TraceConfigurationType));
        }

        /// <summary>
        /// Returns the first element of a sequence that is equivalent to the given config info.
        /// If the sequence does not contain such an element, null is returned.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="comparative">The comparative.</param>
        /// <returns>
        /// The first equivalent item or null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// source
        /// or
        /// comparative
        /// </exception>
        public static TraceConfigurationFileInformation FirstOrDefaultEquivalentConfigInfo(
            [NotNull] this IEnumerable<TraceConfigurationFileInformation> source,
            [NotNull] TraceConfigurationFileInformation comparative)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (comparative == null)
            {
                throw new ArgumentNullException("comparative");
            }

            // Uses == so null names compare without throwing, unlike HasEquivalent.
            return source.FirstOrDefault(
                x => x.DisplayName == comparative.DisplayName
                     && x.FileName == comparative.FileName
                     && x.TraceConfigurationType == comparative.TraceConfigurationType);
        }

        /// <summary>
        /// Removes an element with the same type as required by <paramref name="comparative"/>.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="comparative">The comparative.</param>
        /// <returns>Returns <c>true</c> if the element was removed; otherwise, <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public static bool RemoveEquivalent(
            [NotNull] this ICollection<TraceConfigurationFileInformation> source,
            [NotNull] TraceConfigurationFileInformation comparative)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (comparative == null)
            {
                throw new ArgumentNullException("comparative");
            }

            // SingleOrDefault throws if more than one equivalent element is present, so the
            // collection is expected to hold at most one.
            var toRemove =
                source.SingleOrDefault(
                    t => t.DisplayName == comparative.DisplayName
                      && t.FileName == comparative.FileName
                      && t.TraceConfigurationType == comparative.TraceConfigurationType);

            // False both when no equivalent exists and when the collection refuses the removal.
            return toRemove != null && source.Remove(toRemove);
        }

        /// <summary>
        /// Selects the display names of all user specific configurations.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>An enumerable string.</returns>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public static IEnumerable<string> SelectDisplayNamesOfUserSpecificConfigurations([NotNull] this IEnumerable<TraceConfigurationFileInformation> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Where(t => t.TraceConfigurationType == DataContracts.Enums.TraceConfigurationType.UserSpecific).Select(t => t.DisplayName);
        }

        /// <summary>
        /// Returns the first element of a sequence that is equivalent to the given controller version.
        /// If the sequence does not contain such an element, null is returned.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="version">The version.</param>
        /// <param name="controllerType">Type of the controller.</param>
        /// <returns>
        /// The first equivalent element of an enumerable or null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">version</exception>
        public static ControllerVersionAdapter FirstOrDefaultEquivalentVersion(
            [NotNull] this IEnumerable<ControllerVersionAdapter> source,
            [NotNull] string version,
            ControllerType controllerType)
        {
            // A null source is not checked here and throws when enumerated.
            if (version == null)
            {
                throw new ArgumentNullException("version");
            }

            return source.FirstOrDefault(v => v.DisplayVersion == version && v.ControllerType == controllerType);
        }

        /// <summary>
        /// Builds the file name with extension.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// A string representing the file name with extension.
        /// </returns>
        public static string BuildFileNameWithExtension(
            [NotNull] this string fileName,
            [NotNull] string extension)
        {
            // An empty extension is rejected with the same exception as a null one.
            if (string.IsNullOrEmpty(extension))
            {
                throw new ArgumentNullException("extension");
            }

            // The ordinal-free EndsWith uses the current culture and is case sensitive, so "A.XML"
            // with ".xml" gets the extension appended again.
            return fileName.EndsWith(extension)
                       ? fileName
                       : string.Format(CultureInfo.InvariantCulture, "{0}{1}", fileName, extension);
        }
    }
}
