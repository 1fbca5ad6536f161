/*
 * Resolves the folder holding target list files. It uses the path service's entry named "Targets"
 * when defined, and otherwise a Targets subfolder of the UserData path.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System.IO;
    using Syritia.Components;
    using CoreUtil.IO;
    using JetBrains.Annotations;

    [UsedImplicitly]
    internal class TargetsDirectory : DirectoryInfoProxy, ITargetsDirectory
    {
        private const string Rollouts = "Targets";

        public TargetsDirectory(ISyritiaApplicationPathService pathService)
            : base(GetTargetsPath(pathService))
        {
        }

        private static string GetTargetsPath(ISyritiaApplicationPathService pathService)
        {
            if (!pathService.ContainsPath(Rollouts))
            {
                return Path.Combine(pathService.GetPath("UserData"), Rollouts);
            }

            return pathService.GetPath(Rollouts);
        }
    }
}
