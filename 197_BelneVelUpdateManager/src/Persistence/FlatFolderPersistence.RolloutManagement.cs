/*
 * Lists and loads the stored rollouts for rollout management. It reads the rollout folders through
 * FolderRolloutPersistence with its default options and pairs each loaded rollout with the
 * ContainsCredentials flag from its info file. GetRolloutDatas walks the stored names, reuses
 * GetRolloutData for each one and skips names that give no data.
 */
namespace BelneVel.UpdateManager.Persistence
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using CoreUtil.ExtensionMethods;
    using CoreUtil.IO;
    using RolloutManagement.ViewModels;

    /// <summary>
    /// The stored rollouts as the rollout management dialog lists them: read from the rollout folders the way
    /// <see cref="FolderRolloutPersistence"/> writes them, without a password (so without credentials).
    /// </summary>
    internal partial class FlatFolderPersistence
    {
        public IEnumerable<IDirectoryInfo> GetRollDirectoryInfos()
        {
            // Refresh is called before Exists is read. A missing rollout folder yields an empty
            // sequence instead of a listing.
            rolloutDirectory.Refresh();
            return rolloutDirectory.Exists ? rolloutDirectory.GetRolloutDirectories() : Enumerable.Empty<IDirectoryInfo>();
        }

        public KeyValuePair<RolloutDataExtended, bool>? GetRolloutData(string name)
        {
            var data = new FolderRolloutPersistence(rolloutDirectory.FullName).Load(name);
            if (data == null)
            {
                return null;
            }

            // The loaded data is copied field by field into the extended type the dialog lists.
            var extended = new RolloutDataExtended
            {
                Id = data.Id,
                Name = data.Name,
                InstructionFile = data.InstructionFile,
                Settings = data.Settings,
                State = data.State,
                Targets = data.Targets
            };
            // The bool is the flag stored in the info file, not whether credentials were actually
            // restored into the settings.
            return new KeyValuePair<RolloutDataExtended, bool>(extended, ContainsCredentials(rolloutDirectory.GetRolloutDirectory(name)));
        }

        public IEnumerable<KeyValuePair<RolloutDataExtended, bool>> GetRolloutDatas()
        {
            var rollouts = new List<KeyValuePair<RolloutDataExtended, bool>>();
            foreach (var name in new FolderRolloutPersistence(rolloutDirectory.FullName).GetNames())
            {
                var data = GetRolloutData(name);
                if (data.HasValue)
                {
                    rollouts.Add(data.Value);
                }
            }

            return rollouts;
        }

        private static bool ContainsCredentials(IDirectoryInfo directory)
        {
            var infoFile = Path.Combine(directory.FullName, RolloutDirectory.InfoFileName);
            // A missing info file, a missing root or a missing flag all count as false.
            return File.Exists(infoFile) && (XDocument.Load(infoFile).Root?.GetElementValue("ContainsCredentials", false) ?? false);
        }
    }
}
