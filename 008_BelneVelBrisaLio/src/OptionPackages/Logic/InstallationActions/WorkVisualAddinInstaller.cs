/*
 * Installs a WorkVisual add-in: WorkVisual entries are extracted into destinationPath with their
 * archive paths kept, and the extension manager loads destinationPath as a new extension. LanviTix
 * and Help entries are then extracted the same way, whatever the load result.
 */
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.AFApplicationCore.Contracts;
using LoadExtensionResult = BelneVel.AFApplicationCore.Contracts.ExtensionOperationResult;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    /// <summary>
    /// Installer for WorkVisual add-ins
    /// </summary>
    internal class WorkVisualAddinInstaller : InstallationBase
    {
        private readonly IExtensionManager extensionManager;

        public WorkVisualAddinInstaller(IExtensionManager extensionManager)
        {
            this.extensionManager = extensionManager;
        }

        public override string StatusMessage
        {
            get { return Properties.Resources.TxtWorkVisualPlugin; }
        }

        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            // File.Exists ignores extracted directories; through &&, LoadNewExtension runs only
            // when at least one file was extracted, and a RestartRequired flag in its result marks
            // an application restart.
            if (this.ExtractFromKop("WorkVisual", destinationPath, zipFile).ToList().Any(File.Exists) && this.extensionManager.LoadNewExtension(destinationPath).HasFlag(LoadExtensionResult.RestartRequired))
            {
                this.SetApplicationRestartNeeded();
            }

            this.ExtractFromKop("LanviTix", destinationPath, zipFile);
            this.ExtractFromKop("Help", destinationPath, zipFile);
        }

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
        }
    }
}
