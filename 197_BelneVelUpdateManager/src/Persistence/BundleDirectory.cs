/*
 * Points at the folder that holds update bundles and builds file handles for names inside it.
 */
using JetBrains.Annotations;
using Syritia.Components;
using BelneVel.CoreUtil.IO;
using System.IO;

namespace BelneVel.UpdateManager.Persistence
{
    [UsedImplicitly]
    public class BundleDirectory : DirectoryInfoProxy, IBundleDirectory
    {
        private const string Bundles = "UpdateBundles";

        public BundleDirectory(ISyritiaApplicationPathService pathService) : base(GetBundleDirectoryPath(pathService)) { }

        public IFileInfo GetBundleFile(string name)
        {
            // The name is appended to the directory's full path without any check.
            return new FileInfoProxy(Path.Combine(FullName, name));
        }

        /// <summary>
        /// Uses the path registered under UpdateBundles when the path service has one. Otherwise it
        /// falls back to an UpdateBundles subfolder of the UserData path, giving
        /// &lt;UserData&gt;\UpdateBundles.
        /// </summary>
        private static string GetBundleDirectoryPath(ISyritiaApplicationPathService pathService)
        {
            if (!pathService.ContainsPath(Bundles))
            {
                return Path.Combine(pathService.GetPath("UserData"), Bundles);
            }
            return pathService.GetPath(Bundles);
        }
    }
}
