/*
 * Migrates templates declared in .reg files under the KRC setup directory into the option package.
 * ShouldUpdate reports whether the template folder holds any file. Update parses every registry
 * file found, adds each template to the package's Templates collection, and copies the files named
 * by its file key into a new subfolder named after the template. It then clears the old template
 * folder, lets TemplateRegistryFileCleaner process the registry files, and deletes the files it
 * returns, also removing their lines from the setup ini. Failures are logged, not thrown.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.Common.OptionPackage.Updater;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.TemplateUpdate
{
    internal class TemplatesUpdater : IOptionPackageStoreUpdater
    {
        private readonly IOptionPackage optionPackage;

        public TemplatesUpdater(IOptionPackage optionPackage)
        {
            this.optionPackage = optionPackage;
        }

        public string Message
        {
            get { return Resources.UpdateOptionPackageDialogMoveableFilesToTemplatesExists; }
        }

        public string IconResourceName
        {
            get { return "UpdaterTemplates.png"; }
        }

        public int GetProgressSteps()
        {
            // Update reports its single step right after parsing.
            return 1;
        }

        public bool ShouldUpdate()
        {
            try
            {
                var searchDirectory = Path.Combine(optionPackage.KrcSetupDirectory.PathOnDisk, Constants.RelativeTemplateFolderPath);
                // The search is recursive. A folder that holds only empty subfolders counts as
                // having nothing to update.
                return Directory.Exists(searchDirectory) && Directory.GetFiles(searchDirectory, "*.*", SearchOption.AllDirectories).Any();
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.UpdateMessage, Resources.Templates),
                    ex.Message);
            }

            // Reached only after an exception has been logged.
            return false;
        }

        public void Update(IProgress progress)
        {
            try
            {
                // .reg files are collected from the whole KRC setup directory, not only from the
                // template folder.
                var templateRegistryFiles = Directory.GetFiles(optionPackage.KrcSetupDirectory.PathOnDisk, "*.reg", SearchOption.AllDirectories);
                if (!templateRegistryFiles.Any())
                {
                    return;
                }

                var templateDirectory = new DirectoryInfo(Path.Combine(optionPackage.KrcSetupDirectory.PathOnDisk, Constants.RelativeTemplateFolderPath));
                if (!templateDirectory.Exists)
                {
                    return;
                }

                var templateRootDirectory = optionPackage.TemplatesDirectory;
                var splitter = TemplateRegistrySplitter.FromFiles(templateRegistryFiles);
                var templateMetadata = TemplateRegistryFileParser.Parse(splitter);
                // This single call matches the one step returned by GetProgressSteps.
                progress.Progress(1);

                foreach (var template in templateMetadata)
                {
                    // The file key is used as a name prefix with any extension, searched
                    // recursively. For example, key "Foo" picks up both "Foo.src" and "Foo.dat".
                    var templateFiles = templateDirectory.GetFiles(template.FileKey + ".*", SearchOption.AllDirectories);
                    optionPackage.Templates.Add(template.Template);
                    var newOptionTemplateDirectory = templateRootDirectory.CreateSubDirectory(template.Template.Name);

                    foreach (var templateAssetFile in templateFiles)
                    {
                        newOptionTemplateDirectory.AddExistingFile(templateAssetFile.FullName);
                    }
                }

                // directories are now empty and can be deleted
                KopDirectoryCleaner.ClearDirectory(optionPackage, templateDirectory);
                var setupIniFile = new FileInfo(optionPackage.GetSetupIniPath());
                // The original read-only state is remembered so that it can be restored once the
                // ini has been written.
                bool isIniFileReadonly = setupIniFile.IsReadOnly;
                if (isIniFileReadonly)
                {
                    // remove readonly-flag
                    setupIniFile.IsReadOnly = false;
                }

                // The ini is held in memory as a list so that lines can be removed while the loop
                // below runs.
                var oldInstallationIni = File.ReadAllLines(optionPackage.GetSetupIniPath()).ToList();

                // remove old template entries from list
                var templateFilesToDelete = TemplateRegistryFileCleaner.CleanFiles(splitter, templateRegistryFiles).ToList();
                // Each path returned by the cleaner is turned into a path relative to the KRC
                // setup directory and looked up as a package file.
                foreach (var templateFileToDelete in templateFilesToDelete.Select(fileToDelete => optionPackage.KrcSetupDirectory.GetFileByPathOnDisk(PathExtended.GetRelativePath(optionPackage.KrcSetupDirectory.PathOnDisk, fileToDelete))))
                {
                    // add templates -> delete templates
                    var iniEntry = templateFileToDelete.PathOnDisk.Substring(templateFileToDelete.PathOnDisk.IndexOf("INTERNAT\\KRCUPD", StringComparison.CurrentCultureIgnoreCase));
                    // The file's path from "INTERNAT\KRCUPD" onward is prefixed with
                    // "%SourceDir%". Only the last ini line containing it is removed. If no line
                    // matches, nothing is removed and the file is still deleted.
                    iniEntry = oldInstallationIni.LastOrDefault(
                        str => str.IndexOf(Path.Combine("%SourceDir%", iniEntry), StringComparison.CurrentCultureIgnoreCase) > -1);
                    if (!string.IsNullOrEmpty(iniEntry))
                    {
                        oldInstallationIni.RemoveAt(oldInstallationIni.IndexOf(iniEntry));
                    }

                    templateFileToDelete.Delete();
                }

                // The ini is written once, after the loop. An exception before this point leaves
                // the file's content unchanged.
                File.WriteAllLines(optionPackage.GetSetupIniPath(), oldInstallationIni.ToArray());
                setupIniFile.IsReadOnly = isIniFileReadonly;
            }
            catch (Exception ex)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.ExecuteMessage, Resources.Templates), ex.Message);
            }
        }
    }
}
