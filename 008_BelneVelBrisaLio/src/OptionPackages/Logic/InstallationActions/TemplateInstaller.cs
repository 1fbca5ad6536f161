using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.Logging;
using System;
using System.IO;
using System.Linq;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Installer for templates
    /// </summary>
    public class TemplateInstaller : InstallationBase
    {
        public override string StatusMessage => Resources.TxtTemplates;

        /// <summary>
        /// Installs templates from kop
        /// </summary>
        /// <param name="zipFile">   Reference to kop file. </param>
        /// <param name="destinationPath">   Path for new option. </param>
        /// <param name="kopInfoToInstall">   Reference to kopfile. </param>
        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            try
            {
                var templatesInstallationDir = Path.Combine(destinationPath, "Templates");
                if (!Directory.Exists(templatesInstallationDir))
                {
                    Directory.CreateDirectory(templatesInstallationDir);
                }
                // includePath false drops the "Templates" prefix and skips the entry naming the
                // folder itself.
                this.ExtractFromKop(zipFile: zipFile, path: "Templates", destinationDirectory: templatesInstallationDir, includePath: false);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
        }
    }
}
