/*
 * Extracts every archive entry under Trace into destinationPath\TraceConfigurations, with
 * subfolders kept and the Trace prefix removed. Uninstall does nothing.
 */
using System.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions
{
    using Resources = BelneVel.BrisaLio.Properties.Resources;
    /// <summary>
    /// Installs tracefiles of a sigal option package to the system
    /// </summary>
    public class TraceFileInstaller : InstallationBase
    {
        private const string Traceconfigurations = "TraceConfigurations";

        public override string StatusMessage => Resources.TxtTraceFiles;

        public override void Uninstall(string kopPath, IKopFileInfo kopFileInfo)
        {
        }

        public override void Install(ZipFile zipFile, string destinationPath, IKopFileInfo kopInfoToInstall)
        {
            var tracefileInstallationDir = Path.Combine(destinationPath, Traceconfigurations);

            // includePath false strips the prefix: Trace/a/b.xml has its first five characters cut
            // and its slashes trimmed, becoming a/b.xml under TraceConfigurations.
            this.ExtractFromKop(zipFile: zipFile, destinationDirectory: tracefileInstallationDir, path: "Trace", includePath: false);
        }
    }
}
