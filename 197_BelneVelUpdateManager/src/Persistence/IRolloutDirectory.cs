/*
 * A directory that hands out rollout directories: one by name, never null, or all of them as a
 * sequence.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.UpdateManager.Persistence
{
    public interface IRolloutDirectory: IDirectoryInfo
    {
        [NotNull]
        IDirectoryInfo GetRolloutDirectory(string name);

        IEnumerable<IDirectoryInfo> GetRolloutDirectories();
    }
}
