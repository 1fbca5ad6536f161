/*
 * Locates the rollouts folder from the application's path service and finds the rollout subfolders
 * in it. A subfolder counts as a rollout only when it directly contains RolloutInfo.xml.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.Components;
    using CoreUtil.IO;
    using JetBrains.Annotations;

    [UsedImplicitly]
    internal class RolloutDirectory : DirectoryInfoProxy, IRolloutDirectory
    {
        internal const string InfoFileName = "RolloutInfo.xml";
        internal const string TargetsFileName = "Targets.xml";

        private const string Rollouts = "Rollouts";

        public RolloutDirectory(ISyritiaApplicationPathService pathService)
            : base(GetRolloutPath(pathService))
        {
        }

        /// <summary>
        /// Returns the first subfolder that matches the name, which is used as a search pattern,
        /// and holds an info file. Otherwise, including when the rollouts folder itself is missing,
        /// it returns a proxy for FullName joined with the name, which may not exist yet.
        /// </summary>
        public IDirectoryInfo GetRolloutDirectory(string name)
        {
            if (!Exists)
            {
                return new DirectoryInfoProxy(Path.Combine(FullName, name));
            }

            foreach (var directory in GetDirectories(name))
            {
                var infoFile = directory.EnumerateFiles(InfoFileName, SearchOption.TopDirectoryOnly).FirstOrDefault();
                if (infoFile != null)
                {
                    return directory;
                }
            }

            return new DirectoryInfoProxy(Path.Combine(FullName, name));
        }

        /// <summary>
        /// Yields nothing when the rollouts folder is missing; subfolders without an info file at
        /// their top level are skipped.
        /// </summary>
        public IEnumerable<IDirectoryInfo> GetRolloutDirectories()
        {
            if (!Exists)
            {
                yield break;
            }

            foreach (var directory in GetDirectories())
            {
                var infoFile = directory.EnumerateFiles(InfoFileName, SearchOption.TopDirectoryOnly).FirstOrDefault();
                if (infoFile != null)
                {
                    yield return directory;
                }
            }
        }

        /// <summary>
        /// Uses a path registered under "Rollouts" when the path service has one, and otherwise the
        /// Rollouts subfolder of the UserData path.
        /// </summary>
        private static string GetRolloutPath(ISyritiaApplicationPathService pathService)
        {
            if (!pathService.ContainsPath(Rollouts))
            {
                return Path.Combine(pathService.GetPath("UserData"), Rollouts);
            }

            return pathService.GetPath(Rollouts);
        }
    }
}
