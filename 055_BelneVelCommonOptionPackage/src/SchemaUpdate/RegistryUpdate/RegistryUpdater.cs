/*
 * Moves the registry files listed in the Registry section of an option package's install and
 * uninstall setup ini files into the package's registry directory, under its 'Install' and
 * 'Uninstall' subdirectories. It then deletes each moved entry's line from its ini file.
 * ShouldUpdate reports whether either ini file exists and has Registry entries, and
 * GetProgressSteps counts the entries of both files. Update does the work, advancing progress once
 * per moved file. Exceptions in ShouldUpdate and Update are logged and not rethrown: ShouldUpdate
 * then returns false, and Update stops at the failing entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.RegistryUpdate
{
    internal class RegistryUpdater : IOptionPackageStoreUpdater
    {
        /// <summary>
        /// Name of the ini section that holds the registry file entries, in both the install and
        /// the uninstall ini.
        /// </summary>
        private const string RegistrySectionName = "Registry";
        private readonly IOptionPackage optionPackage;

        public RegistryUpdater(IOptionPackage optionPackage)
        {
            this.optionPackage = optionPackage;
        }

        public string IconResourceName
        {
            get
            {
                return "UpdaterRegistry.png";
            }
        }

        public string Message
        {
            get
            {
                return Resources.UpdateOptionPackageDialogMoveableFilesToRegistryExists;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "optionPackage.GetSetupIniPath() already validated.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "optionPackage.GetUninstallSetupIniPath() already validated.")]
        public int GetProgressSteps()
        {
            // Returns 0 unless both ini paths are set, even if one of them alone has entries.
            if (string.IsNullOrEmpty(this.optionPackage.GetSetupIniPath()) ||
                string.IsNullOrEmpty(this.optionPackage.GetUninstallSetupIniPath()))
            {
                return 0;
            }

            return IniFileParser.GetSectionEntries(this.optionPackage.GetSetupIniPath(), RegistrySectionName).Count() +
                IniFileParser.GetSectionEntries(this.optionPackage.GetUninstallSetupIniPath(), RegistrySectionName).Count();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Cannot catch IniFileParserParseException or SetupIniFileParserException since this uses IO Operations that process are unknown")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "optionPackage.GetSetupIniPath() already validated.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "optionPackage.GetUninstallSetupIniPath() already validated.")]
        public bool ShouldUpdate()
        {
            try
            {
                if (string.IsNullOrEmpty(this.optionPackage.GetSetupIniPath()) ||
                    string.IsNullOrEmpty(this.optionPackage.GetUninstallSetupIniPath()))
                {
                    return false;
                }

                // Each ini file is checked for existence before it is parsed, and the ||
                // short-circuits, so the uninstall file is read only when the install file yields
                // no entries.
                return (File.Exists(this.optionPackage.GetSetupIniPath()) && IniFileParser.GetSectionEntries(this.optionPackage.GetSetupIniPath(), RegistrySectionName).Any()) ||
                       (File.Exists(this.optionPackage.GetUninstallSetupIniPath()) && IniFileParser.GetSectionEntries(this.optionPackage.GetUninstallSetupIniPath(), RegistrySectionName).Any());
            }
            catch (Exception e)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.UpdateMessage, Resources.RegistryFiles),
                    e.Message);
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Cannot catch IniFileParserParseException or SetupIniFileParserException since this uses IO Operations and the functionality of the other methods isn't known")]
        public void Update(Syritia.Components.IProgress progress)
        {
            try
            {
                // Install entries are processed first; an exception there leaves the uninstall
                // entries untouched, because both calls share one try block.
                this.AddRegistryFileToFolder(this.optionPackage.GetSetupIniPath(), "Install", progress);
                this.AddRegistryFileToFolder(this.optionPackage.GetUninstallSetupIniPath(), "Uninstall", progress);
            }
            catch (Exception e)
            {
                MessageLogger.WriteError(
                    "General",
                    "ErrorUpdaterException",
                    "BelneVel.Common.OptionPackage.Properties.Resources",
                    string.Format(Resources.ExecuteMessage, Resources.RegistryFiles),
                    e.Message);
            }
        }

        private void AddRegistryFileToFolder(string iniFilePath, string targetDirectory, Syritia.Components.IProgress progress)
        {
            // The raw line for each value in parts is looked up in keysWithComments by its content.
            List<string> keysWithComments = IniFileParser.GetSectionEntriesWithComments(iniFilePath, RegistrySectionName).OrderBy(s => s.First()).ToList();
            // Right-hand values of lines not starting with ';', ordered by their first character
            // only; empty values are skipped in the loop.
            List<string> parts = IniFileParser.GetSectionEntriesPartsFiltered(iniFilePath, RegistrySectionName, LinePart.Right, s => !s.StartsWith(";"), false).OrderBy(s => s.FirstOrDefault()).ToList();
            for (int i = 0; i < parts.Count(); i++)
            {
                string part = parts[i];
                if (string.IsNullOrEmpty(part))
                {
                    continue;
                }

                // %SourceDir% is replaced case-sensitively by the KRC setup directory on disk, so
                // ' %SourceDir%\Reg\a.reg' becomes '<setup dir>\Reg\a.reg'.
                var filePathOnDisk = part.Trim().Replace(@"%SourceDir%", this.optionPackage.KrcSetupDirectory.PathOnDisk);
                // Path.GetFullPath resolves a relative result against the current directory; a
                // missing file is logged as a warning under its file name, and its ini line is
                // kept.
                if (!File.Exists(Path.GetFullPath(filePathOnDisk)))
                {
                    MessageLogger.WriteWarning("General", "CouldNotFindRegistryFile", null, Path.GetFileName(filePathOnDisk));
                    continue;
                }

                // The file is moved into the package before its ini line is removed, and progress
                // advances by one only after both steps.
                this.MoveFile(targetDirectory, filePathOnDisk);
                this.RemoveRegistryEntryFromIniFile(iniFilePath, keysWithComments.First(s => !s.StartsWith(";") && s.Contains(part.Trim())));
                progress.Progress(1);
            }
        }

        /// <summary>
        /// First throws when the registry directory has no subdirectory named exactly
        /// targetDirectory. After the file is added there, the package file registered at the
        /// original disk path is deleted if one is found; a null lookup means the package held no
        /// file at that path.
        /// </summary>
        private void MoveFile(string targetDirectory, string regFilePathOnDisk)
        {
            // used always directories
            this.optionPackage.RegistryDirectory.Directories.First(dir => dir.Name == targetDirectory).AddExistingFile(regFilePathOnDisk);
            IOptionPackageFile registryFile = this.optionPackage.GetFileByPathOnDisk(regFilePathOnDisk);

            if (registryFile != null)
            {
                registryFile.Delete();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is ok to catch general exceptions at this point.")]
        private void RemoveRegistryEntryFromIniFile(string iniFilePath, string regFile)
        {
            var inifile = new FileInfo(iniFilePath);
            // The read-only flag is remembered and cleared so that WriteAllLines can overwrite the
            // ini file, then restored at the end.
            bool isInifileReadOnly = inifile.IsReadOnly;

            if (isInifileReadOnly)
            {
                inifile.IsReadOnly = false; 
            }

            var lines = File.ReadAllLines(iniFilePath).ToList();
            // Comment lines are skipped. First throws when no other line contains the entry, and the
            // exception goes up to the catch in Update.
            string iniLine = lines.First(s => !s.TrimStart().StartsWith(";") && s.Contains(string.Format("{0}", regFile).Trim()));
            if (!string.IsNullOrEmpty(iniLine))
            {
                // Only the first line equal to the found line is removed; identical lines further
                // down stay.
                lines.RemoveAt(lines.IndexOf(iniLine));
            }

            // The whole file is rewritten from the remaining lines, each ended by a line break.
            File.WriteAllLines(iniFilePath, lines.ToArray());
            inifile.IsReadOnly = isInifileReadOnly;
        }
    }
}
