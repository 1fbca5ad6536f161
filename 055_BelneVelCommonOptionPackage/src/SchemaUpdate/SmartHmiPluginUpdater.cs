/*
 * Moves DLL files and SmartHMI config files found under a KRC subfolder of the option package's
 * KRC setup directory into the package's SmartHMI plugin directory, deleting each original after
 * it is added. The class derives from FileUpdater and supplies the search patterns, source
 * subfolder, destination and display texts. It also overrides Update with its own loop, so that
 * satellite resource assemblies keep their culture subfolder. An exception during the update is
 * logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Syritia.Components;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    /// <summary>
    /// This class takes care of moving moveable DLLs to SmartHMI folder of the option package.
    /// </summary>
    internal class SmartHmiPluginUpdater : FileUpdater
    {
        public SmartHmiPluginUpdater (IOptionPackage optionPackage)
            : base (optionPackage)
        {
        }

        public override string Message
        {
            get { return Resources.UpdateOptionPackageDialogMoveableFilesToSmartHmiExists; }
        }

        public override string IconResourceName
        {
            get { return "UpdaterExtensionDLL.png"; }
        }

        protected override IEnumerable<string> SearchPatterns
        {
            get
            {
                yield return "*.dll";
                yield return "SmartHMI.exe.*.config";
            }
        }

        protected override string FileType
        {
            get { return Resources.SmartHMIPlugins; }
        }

        protected override IOptionPackageDirectory DestinationDirectory
        {
            get { return OptionPackage.SmartHmiPluginDirectory; }
        }

        protected override string SubSearchDirectory
        {
            get { return Path.Combine("INTERNAT", "KRCSETUP", "KRC"); }
        }

        public override void Update(IProgress progress)
        {
            try
            {
                // if there isn't any KRC folder, it doesn't have to be updated
                IOptionPackageDirectory krcFolder;
                // GetFolderByRelativePath signals a missing folder with
                // DirectoryNotFoundException, which here means there is nothing to move, so the
                // method returns without reporting progress.
                try
                {
                    krcFolder = OptionPackage.KrcSetupDirectory.GetFolderByRelativePath(SubSearchDirectory);
                }
                catch (DirectoryNotFoundException)
                {
                    return;
                }
                
                // Both patterns are searched recursively and their results are concatenated. A
                // .dll name cannot end in .config, so no file is returned twice.
                foreach (var filePath in SearchPatterns.SelectMany(pattern => Directory.GetFiles(krcFolder.PathOnDisk, pattern, SearchOption.AllDirectories)))
                {
                    IOptionPackageDirectory destinationDirectory = DestinationDirectory;
                    // A satellite assembly goes into a destination subfolder named like its source
                    // folder. For example, a file in ...\de\X.resources.dll lands in the plugin
                    // directory's "de" folder, which is reused if it exists (compared
                    // case-insensitively) and created otherwise.
                    if (filePath.EndsWith(".resources.dll", StringComparison.OrdinalIgnoreCase))
                    {
                        var containingDirectoryName = new FileInfo(filePath).Directory.Name;
                        destinationDirectory = destinationDirectory.Directories.FirstOrDefault(d => d.Name.Equals(containingDirectoryName, StringComparison.OrdinalIgnoreCase))
                                               ?? DestinationDirectory.CreateSubDirectory(containingDirectoryName);
                    }

                    // The file is added before the original is deleted, so if adding throws, the
                    // source file is still in place.
                    destinationDirectory.AddExistingFile(filePath);
                    OptionPackage.GetFileByPathOnDisk(filePath).Delete();

                    // One progress step is reported for each moved file.
                    progress.Progress(1);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged. The loop stops at the first failure, and files moved
                // before it stay moved.
                MessageLogger.WriteError(
                "General",
                "ErrorUpdaterException",
                "BelneVel.Common.OptionPackage.Properties.Resources",
                string.Format(Resources.ExecuteMessage, Resources.SmartHMIPlugins), ex.Message);
            }
        }
    }
}
