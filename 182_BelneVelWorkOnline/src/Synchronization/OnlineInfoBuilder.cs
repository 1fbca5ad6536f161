/*
 * Builds the list of target-side file and directory infos that an upload has to consider for a set
 * of modifications. ComputeTargteInfos reduces the modifications to their top-most directory paths
 * through TreeConverter. It then keeps the paths that exist on the connection target, asks the
 * target for their infos and keeps what the Filters accept. Finally it adds any info on the whole
 * target whose path equals a modification's current path. Paths are compared ignoring case.
 */
namespace BelneVel.WorkOnline.Synchronization
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts;

    /// <summary>
    /// Responsible for collecting information of files/folders on the target 
    /// </summary>
    public class OnlineInfoBuilder
    {
        public OnlineInfoBuilder(IEnumerable<IRepositoryFilter> filters)
        {
            Filters = filters;
        }

        /// <summary>
        /// FilterOnlyValidPaths applies each filter and keeps an info if at least one filter
        /// accepts it, so an empty sequence of filters keeps nothing.
        /// </summary>
        public IEnumerable<IRepositoryFilter> Filters { get; private set; }

        public IList<TargetInfo> ComputeTargteInfos(ICollection<Modification> modifications, IConnectionTarget connectionTarget)
        {
            // File modifications contribute nothing at this step; they are matched later in
            // CompleteTargetInfos against the infos of the whole target.
            var modificationDirectories = TreeConverter.FlattenRootNodes(modifications);
            var existingDirectories = GetExistingDirectories(modificationDirectories, connectionTarget);
            var targetInfos = connectionTarget.GetInfos(existingDirectories, true);
            var validTargetInfos = FilterOnlyValidPaths(targetInfos);
            return CompleteTargetInfos(modifications, validTargetInfos, connectionTarget);
        }

        /// <summary>
        /// Appends a backslash unless one is already at the end. For example, C:\a becomes C:\a\
        /// while C:\a\ stays as it is; a null path throws NullReferenceException from EndsWith.
        /// </summary>
        internal static string EnsureBackSlash(string path)
        {
            if (path.EndsWith(@"\"))
            {
                return path;
            }

            return string.Format("{0}\\", path);
        }

        internal IList<TargetInfo> CompleteTargetInfos(
            IEnumerable<Modification> existingModifications,
            IEnumerable<TargetInfo> targetInfos, 
            IConnectionTarget connectionTarget)
        {
            // Copying into a list enumerates the filtered infos once, which runs any deferred
            // filter Union, and gives a list that the loop can extend.
            var existingTargetInfos = new List<TargetInfo>(targetInfos);
            // Reads the infos of every directory on the target, independent of the filtered set,
            // so a modification outside the filters' reach can still be matched.
            var allExistingInfos = connectionTarget.GetInfos(connectionTarget.GetDirectories(true), true);
            var allExistingDirectoryInfos = allExistingInfos.OfType<TargetDirectoryInfo>().ToList();
            var allExistingFileInfos = allExistingInfos.OfType<TargetFileInfo>().ToList();
            foreach (
                var modification in
                    existingModifications)
            {
                var path = modification.CurrentPath;
                if (modification is FileModification)
                {
                    var matchingInfo = allExistingFileInfos.FirstOrDefault(x => x.Path.Equals(path, System.StringComparison.InvariantCultureIgnoreCase));
                    if (matchingInfo != null)
                    {
                        // Taking the match out of the pool stops a later modification with the
                        // same path from matching the same info again. Contains keeps an info the
                        // filters already returned from being added twice.
                        allExistingFileInfos.Remove(matchingInfo);
                        if (!existingTargetInfos.Contains(matchingInfo))
                        {
                            existingTargetInfos.Add(matchingInfo);
                        }
                    }
                }

                if (modification is DirectoryModification)
                {
                    var matchingInfo = allExistingDirectoryInfos.FirstOrDefault(x => x.Path.Equals(path, System.StringComparison.InvariantCultureIgnoreCase));
                    if (matchingInfo != null)
                    {
                        allExistingDirectoryInfos.Remove(matchingInfo);
                        if (!existingTargetInfos.Contains(matchingInfo))
                        {
                            existingTargetInfos.Add(matchingInfo);
                        }
                    }
                }
            }

            return existingTargetInfos;
        }


        /// <summary>
        /// Because this is an iterator, the DirectoryExists calls run only when the result is
        /// enumerated, here inside connectionTarget.GetInfos. Each existing directory is yielded
        /// with a trailing backslash; the second EnsureBackSlash call changes nothing.
        /// </summary>
        internal IEnumerable<string> GetExistingDirectories(IEnumerable<string> paths, IConnectionTarget connectionTarget)
        {
            foreach (var directory in paths)
            {
                var pathWithBackslash = EnsureBackSlash(directory);
                if (connectionTarget.DirectoryExists(pathWithBackslash))
                {
                    yield return EnsureBackSlash(pathWithBackslash);
                }
            }
        }

        /// <summary>
        /// Starts from an empty list and unions in, for each filter, the file infos and directory
        /// infos it accepts. Union drops duplicates, so an info accepted by several filters appears
        /// once. The result is a deferred query.
        /// </summary>
        private IEnumerable<TargetInfo> FilterOnlyValidPaths(IList<TargetInfo> files)
        {
            IEnumerable<TargetInfo> resultFiles = new List<TargetInfo>();
            foreach (var filter in this.Filters)
            {
                resultFiles =
                    resultFiles.Union(
                        filter.FilterFiles(files.OfType<TargetFileInfo>(), f => f.Path).Cast<TargetInfo>());
                resultFiles =
                    resultFiles.Union(
                        filter.FilterDirectories(files.OfType<TargetDirectoryInfo>(), f => f.Path)
                            .Cast<TargetInfo>());
            }

            return resultFiles;
        }
    }
}
