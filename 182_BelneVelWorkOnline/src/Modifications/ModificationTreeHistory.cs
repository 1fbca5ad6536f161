/*
 * Records, for each modification, the type, name, path and child names it had when added, so that
 * a directory or file later found in the repository can be matched back to its record. Add stores
 * records keyed by the modification object. Records whose old type is exactly Added go into a
 * separate dictionary, and re-adding a known modification reuses and refreshes its record.
 * RestoreDirectoryModification matches on expected path, then on the overlap of "File:"/"Dir:"
 * child entries, parent path and old name. RestoreFileModification matches on current path, then
 * old name, then checksum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Modifications
{
    public class ModificationTreeHistory
    {
        #region Constructors

        public ModificationTreeHistory()
        {
            // Keys are the modification objects themselves, so lookups depend on the key type's
            // equality.
            Modifications = new Dictionary<Modification, HistoryModification>();
            AddedModifications = new Dictionary<Modification, HistoryModification>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the directories
        /// </summary>
        internal IEnumerable<HistoryModification> Directories => 
            Modifications.Values.Where(h => h.CurrentModification is DirectoryModification);

        /// <summary>
        /// Gets the files
        /// </summary>
        internal IEnumerable<HistoryModification> Files => 
            Modifications.Values.Where(h => h.CurrentModification is FileModification);

        /// <summary>
        /// Gets the modifications
        /// </summary>
        internal IDictionary<Modification, HistoryModification> Modifications { get; private set; }

        /// <summary>
        /// Gets the added modifications
        /// </summary>
        internal IDictionary<Modification, HistoryModification> AddedModifications { get; private set; }

        #endregion

        #region Public members

        /// <summary>
        /// Adds the specified modification to the tree
        /// </summary>
        /// <param name="modification">The modification.</param>
        public void Add(Modification modification)
        {
            // Take the existing HistoryModification instance or create a new one
            HistoryModification newHistModification = GetAndRemove(modification) ?? new HistoryModification();

            // Fill it with old data from the given modification...
            newHistModification.OldType = modification.Type;
            // Name and path are captured as they stand at this call; later lookups compare against
            // these stored values.
            newHistModification.OldName = modification.CurrentName;
            newHistModification.CurrentModification = modification;
            newHistModification.OldPath = modification.CurrentPath;
            // ... and check, if it is a directory to store all child elements
            var dirModification = modification as DirectoryModification;
            if (dirModification != null)
            {
                // Children are built while this record is out of the dictionary, since
                // GetAndRemove took it out, so the child scan sees every other record but not this
                // one.
                newHistModification.Children = GetDirectoryChildren(dirModification);
            }

            // IsInTimespan uses this timestamp to let a directory recorded within one second
            // afterwards count this entry as its child.
            newHistModification.Timestamp = DateTime.Now;

            // Only the exact Added value goes to AddedModifications; a combined flag value that
            // includes Added goes to Modifications. GetAndRemove searches only Modifications, so
            // re-adding an Added modification makes a new record that overwrites the old one by
            // key.
            if (newHistModification.OldType == ModificationType.Added)
            {
                AddedModifications[modification] = newHistModification;
            }
            else
            {
                Modifications[modification] = newHistModification;
            }
        }

        /// <summary>
        /// Clears the dictionary.
        /// </summary>
        public void Clear()
        {
            // Only the main dictionary is emptied; AddedModifications keeps its entries.
            Modifications.Clear();
        }

        /// <summary>
        /// Removes the specified modification.
        /// </summary>
        /// <param name="modification">The modification.</param>
        public void Remove(Modification modification)
        {
            if (Modifications.ContainsKey(modification))
            {
                Modifications.Remove(modification);
            }
        }

        /// <summary>
        /// Restores the directory modification.
        /// </summary>
        /// <param name="directoryToSearch">The directory to search.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">directoryToSearch</exception>
        public HistoryModification RestoreDirectoryModification(IDirectory directoryToSearch)
        {
            if (directoryToSearch == null)
            {
                throw new ArgumentNullException(nameof(directoryToSearch));
            }

            // Candidates are directory records whose expected path equals the directory's
            // repository path under Normalize.ArePathsEqual.
            var searchHistoryModifications = Directories.Where(m => 
                Normalize.ArePathsEqual(m.GetExpectedPath(), directoryToSearch.RepositoryPath)).ToList();

            // A single path match wins without looking at children.
            if (searchHistoryModifications.Count == 1)
            {
                return searchHistoryModifications[0];
            }

            // check the children of the directory
            ICollection<string> directoryChildren = GetDirectoryChildren(directoryToSearch);
            // With several path matches, the record sharing the most child entries wins, and ties
            // keep the earlier record because OrderByDescending is stable. Example: live children
            // {File:a, Dir:b}, record X has {File:a} and record Y has {File:a, Dir:b}; the counts
            // are 1 and 2, so Y is returned.
            if (searchHistoryModifications.Count > 1)
            {
                return
                    searchHistoryModifications.OrderByDescending(
                        h => GetChildMatchesCount(directoryChildren, h)).FirstOrDefault();
            }

            // With no path match and an empty live directory, this takes the first record with no
            // children and the same old name, compared case-sensitively.
            if (directoryChildren.Count == 0)
            {
                return Directories.FirstOrDefault(h => h.Children.Count == 0 && h.OldName == directoryToSearch.Name);
            }

            // Otherwise a candidate must hold every live child entry and may hold more. Example:
            // live {File:a} matches a record holding {File:a, File:b}.
            var searchHistoryModificationsWithChild = Directories
                .Where(h => MatchChilds(directoryChildren, h)).ToList();

            HistoryModification directoryOnly =
                searchHistoryModificationsWithChild.FirstOrDefault(
                    m => HasSameParentPath(m, directoryToSearch));
            // A candidate whose recorded parent path equals the directory's parent folder is
            // preferred; failing that, one with the same old name, else null.
            if (directoryOnly != null)
            {
                return directoryOnly;
            }
            return searchHistoryModificationsWithChild.FirstOrDefault(
                m => m.OldName.Equals(directoryToSearch.Name));
        }

        /// <summary>
        /// Restores the file modification.
        /// </summary>
        /// <param name="fileToSearch">The file to search.</param>
        /// <param name="checksumProvider">The checksum provider.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">fileToSearch</exception>
        public HistoryModification RestoreFileModification(IFile fileToSearch, IChecksumProvider checksumProvider)
        {
            if (fileToSearch == null)
            {
                throw new ArgumentNullException(nameof(fileToSearch));
            }

            // Files are matched on exact string equality of the current path, not the normalized
            // comparison used for directories, and all records, directories included, are
            // searched.
            var searchHistoryModifications =
                Modifications.Values.Where(m => m.CurrentModification.CurrentPath == fileToSearch.RepositoryPath)
                    .ToList();

            if (searchHistoryModifications.Count == 1)
            {
                return searchHistoryModifications.First();
            }

            // Zero or several path matches fall through to matching on the old name.
            var searchByName = Modifications.Values.Where(m => m.OldName == fileToSearch.Name).ToList();

            // With at most one name match or no checksum provider, this returns that match or else
            // a fresh empty HistoryModification, so it never returns null.
            if (searchByName.Count <= 1 || checksumProvider == null)
            {
                return searchByName.FirstOrDefault() ?? new HistoryModification();
            }

            // Only file records are compared by checksum; a directory record with the same old
            // name is skipped. The checksum is recomputed for each candidate.
            return
                searchByName.Where(
                    m =>
                        m.CurrentModification is FileModification &&
                        ((FileModification)m.CurrentModification).CurrentChecksum ==
                        checksumProvider.GetChecksum(fileToSearch, 
                        fileToSearch.RepositoryPath.StartsWith("KRC:", StringComparison.InvariantCultureIgnoreCase))).FirstOrDefault() ?? new HistoryModification();
        }

        public override string ToString()
        {
            return $"Directories: {Directories.Count()}, Files: {Files.Count()}";
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Determines whether modification is in a timespan of 1 second.
        /// </summary>
        /// <param name="historyModification">The history modification.</param>
        /// <param name="now">the current time.</param>
        /// <returns>
        ///   <c>true</c> if the modification is less than one second old; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsInTimespan(HistoryModification historyModification, DateTime now)
        {
            // Elapsed time is measured from the record's timestamp. Example: recorded at
            // 10:00:00.2 and checked at 10:00:00.9 gives 0.7 seconds, so it is within the span. A
            // timestamp later than now gives a negative value and also counts.
            return now.Subtract(historyModification.Timestamp).TotalSeconds < 1;
        }

        private static bool HasSameParentPath(
            HistoryModification historyModification, IDirectory directoryToSearch)
        {
            // A record with no modification or no parent never matches on parent path.
            if (historyModification.CurrentModification == null ||
                historyModification.CurrentModification.Parent == null)
            {
                return false;
            }
            // The directory's parent is taken as Path.GetDirectoryName of its repository path and
            // compared to the recorded parent's current path.
            return
                Normalize.ArePathsEqual(
                    historyModification.CurrentModification.Parent.CurrentPath,
                    System.IO.Path.GetDirectoryName(directoryToSearch.RepositoryPath));
        }

        private HistoryModification GetAndRemove(Modification modification)
        {
            HistoryModification historyModification;
            // Returns null when the key is absent, so Add creates a new record. A found record is
            // taken out so that Add can store it again under the right dictionary.
            if (Modifications.TryGetValue(modification, out historyModification))
            {
                Remove(modification);
            }
            return historyModification;
        }

        private object GetChildMatchesCount(IEnumerable<string> directoryChilds, HistoryModification historyModification)
        {
            // Counts live entries present in the record's set, so a duplicated live entry counts
            // once for each copy. The count is boxed as object, and OrderByDescending compares the
            // boxed values with the default comparer.
            return directoryChilds.Count(c => historyModification.Children.Contains(c));
        }

        private ICollection<string> GetDirectoryChildren(IDirectory directory)
        {
            List<string> directoryChilds = new List<string>();
            // Each name is prefixed with its kind, so a file and a folder with the same name stay
            // distinct in every comparison.
            directoryChilds.AddRange(directory.GetFiles().Select(u => $"File:{u.Name}"));
            directoryChilds.AddRange(directory.GetDirectories().Select(u => $"Dir:{u.Name}"));
            return directoryChilds;
        }

        private ICollection<string> GetDirectoryChildren(DirectoryModification modification)
        {
            // Taken once, so every Added record in the third pass is checked against the same
            // instant.
            DateTime now = DateTime.Now;
            // The set ignores case, so entries differing only in case collapse to one, and later
            // Contains checks against this set also ignore case.
            var directoryChildren = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var child in modification.Children)
            {
                string prefix = (child is DirectoryModification) ? "Dir" : "File";
                HistoryModification relatedModification;
                // A child counts only if it has a record whose old type lacks the Moved flag, and
                // it is listed under its old name. Moved children are instead placed by old path
                // in the next pass.
                if ((Modifications.TryGetValue(child, out relatedModification)) && relatedModification.OldType.ContainsNot(ModificationType.Moved))
                {
                    string newEntry = $"{prefix}:{relatedModification.OldName}";
                    if (!directoryChildren.Contains(newEntry))
                    {
                        directoryChildren.Add(newEntry);
                    }
                }
            }

            //Elements moved inside the current directory before
            foreach (HistoryModification hist in Modifications.Values
                .Where(m => m.OldType.Contains(ModificationType.Moved) ||
                            m.OldType == ModificationType.Added))
            {
                // Adds moved or added records whose old path lies under this directory's current
                // path according to IsParent.
                if (FileOperationsUtil.FileOperation.IsParent(modification.CurrentPath, hist.OldPath))
                {
                    string prefix = (hist.CurrentModification is DirectoryModification) ? "Dir" : "File";
                    string newEntry = $"{prefix}:{hist.OldName}";
                    if (!directoryChildren.Contains(newEntry))
                    {
                        directoryChildren.Add(newEntry);
                    }
                }
            }

            //Elements added inside the current directory after his rename
            foreach (var addedModification in AddedModifications.Values.Where(m =>
                IsInTimespan(m, now) &&
                (FileOperationsUtil.FileOperation.IsParent(modification.CurrentPath, m.OldPath))))
            {
                string prefix = (addedModification.CurrentModification is DirectoryModification) ? "Dir" : "File";
                string newEntry = $"{prefix}:{addedModification.OldName}";
                if (!directoryChildren.Contains(newEntry))
                {
                    directoryChildren.Add(newEntry);
                }
            }

            return directoryChildren;
        }

        private bool MatchChilds(IEnumerable<string> directoryChilds, HistoryModification historyModification)
        {
            // Every live entry must be in the record's set. An empty live list would match any
            // record, but the caller returns earlier in that case.
            return directoryChilds.All(c => historyModification.Children.Contains(c));
        }

        #endregion
    }
}
