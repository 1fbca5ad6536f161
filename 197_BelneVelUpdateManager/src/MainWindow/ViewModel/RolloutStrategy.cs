/*
 * Builds the folder for rollout result files. It uses the path service's "Rollouts" entry if one
 * exists, and otherwise a Rollouts folder under the "UserData" path. SubFolderName is then
 * appended to that folder.
 */
using System;
using System.IO;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    public class RolloutStrategy : IResultWriterStrategy
    {
        public RolloutStrategy([NotNull] ISyritiaApplicationPathService pathService)
        {
            if (pathService == null)
            {
                throw new ArgumentNullException(nameof(pathService));
            }
            this.pathService = pathService;
        }

        public string SubFolderName { get; set; }

        public string GetPath()
        {
            // A blank SubFolderName is replaced by "Log" and stays stored on the property. For
            // example, a UserData path of D:\Data with no subfolder set gives
            // D:\Data\Rollouts\Log.
            if (string.IsNullOrWhiteSpace(this.SubFolderName))
            {
                this.SubFolderName = "Log";
            }

            var rolloutFolder = this.pathService.ContainsPath("Rollouts") ?
                this.pathService.GetPath("Rollouts") : Path.Combine(this.pathService.GetPath("UserData"), "Rollouts");

            return Path.Combine(rolloutFolder, this.SubFolderName);
        }

        private readonly ISyritiaApplicationPathService pathService;
    }
}
