/*
 * Moves COM registrations of an option package from the RegFiles section of its setup ini into the
 * package's COM registry configuration. ShouldUpdate and GetProgressSteps read that section to
 * decide whether to run and how many steps to report. Update then takes the left part of each
 * entry, registers the matching file from the SmartHmiPlugin directory, and deletes that entry
 * from the ini. Entries whose file is not in that directory stay in the ini and produce a warning.
 * Exceptions in ShouldUpdate and Update are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.COMRegistry
{
    internal class COMRegistrationUpdater : IOptionPackageStoreUpdater     
    {
        private const string ComRegistrationSectionName = "RegFiles";

        private readonly IOptionPackage optionPackage;
        /// <summary>
        /// Update fills this with the left parts of the RegFiles entries and overwrites it on each
        /// call.
        /// </summary>
        private List<string> parsedRegLines;

        public COMRegistrationUpdater([NotNull] IOptionPackage optionPackage)   
        {
            this.optionPackage = optionPackage;
        }

        public string IconResourceName   
        {
            get { return "UpdaterExtensionComDLL.png"; }
        }

        public string Message   
        {
            get { return Resources.UpdateOptionPackageDialogCOMRegistration; }
        }

        public int GetProgressSteps()
        {
            // Without a setup ini path there is nothing to count, so zero steps are reported.
            if (!string.IsNullOrEmpty(optionPackage.GetSetupIniPath()))
            {
                return IniFileParser.GetSectionEntries(optionPackage.GetSetupIniPath(), ComRegistrationSectionName).Count();
            }

            return 0;
        }

        public bool ShouldUpdate()
        {
            try
            {
                // The short-circuit means the parser is never called with an empty path.
                return !string.IsNullOrEmpty(optionPackage.GetSetupIniPath()) &&
                       IniFileParser.GetSectionEntries(optionPackage.GetSetupIniPath(), ComRegistrationSectionName).Any();
            }
            catch (Exception ex)   
            {
                MessageLogger.WriteError("General", "ErrorUpdaterException",  
                    "BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.UpdateMessage, Resources.COMFiles), ex.Message);
            }

            // This is also reached after a logged exception, so a failing ini read means no
            // update.
            return false;
        }

        public void Update(IProgress progress)
        {
	        try
	        {
                // Only the LinePart.Left part of each entry is used, and it is treated as a file
                // path.
                parsedRegLines = IniFileParser.GetSectionEntriesParts(optionPackage.GetSetupIniPath(), ComRegistrationSectionName, LinePart.Left).ToList();
                if (!parsedRegLines.Any())
                {
                    return;
                }

                foreach (var regFile in parsedRegLines)
                {
                    var regFileName = Path.GetFileName(regFile);

                    // The path registered is the plugin directory's PathInKop joined with the bare
                    // file name, not the path written in the ini.
                    var tempPath = Path.Combine(optionPackage.SmartHmiPluginDirectory.PathInKop, Path.GetFileName(regFile));
                    if (optionPackage.SmartHmiPluginDirectory.Files.Exists(file => file.Name.Equals(regFileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        COMRegistrationConfigAcessHelper.ChangeFileRegisterState(true, tempPath, optionPackage.ComRegistryConfiguration);
                        // The ini entry is removed only after its file is registered, so entries
                        // without a matching file remain in the ini.
                        RemoveRegistryEntryFromIniFile(optionPackage.GetSetupIniPath(), regFile);
                    }
                    else
                    {
                        // The warning shows the ini path from "KrcSetup" onward; if that text is
                        // absent, no warning is written.
                        int krcSetupIndex = optionPackage.GetSetupIniPath().IndexOf("KrcSetup", StringComparison.Ordinal);
                        if (krcSetupIndex > -1)
                        {
                            string path = optionPackage.GetSetupIniPath().Remove(0, krcSetupIndex);
                            MessageLogger.WriteWarning("General", "MessageOutput.WarnComRegFileNotExist", null, regFile, path);
                        }
                    }
                }
            }
			catch (Exception ex)   
			{
				MessageLogger.WriteError("General", "ErrorUpdaterException",
					"BelneVel.Common.OptionPackage.Properties.Resources", string.Format(Resources.ExecuteMessage, Resources.COMFiles), ex.Message);
			}
        }

        private void RemoveRegistryEntryFromIniFile(string iniFilePath, string regFile)
        {
            FileInfo setupIniInfo = new FileInfo(iniFilePath);
            // The read-only flag is cleared for the write and then restored to its earlier value.
            bool isReadonly = setupIniInfo.IsReadOnly;
            if (isReadonly)
            {
                setupIniInfo.IsReadOnly = false;
            }

            List<string> contentList = File.ReadAllLines(iniFilePath).ToList();
            // Only the first non-comment line of the "RegFiles" section containing the file text
            // is removed.
            int sectionStart = contentList.FindIndex(content => content.Trim().Equals("[" + ComRegistrationSectionName + "]", StringComparison.OrdinalIgnoreCase));
            if (sectionStart > -1)
            {
                // The section ends at the next line starting with '[' or, if there is none, at the
                // end of the file.
                int sectionEnd = contentList.FindIndex(sectionStart + 1, content => content.TrimStart().StartsWith("["));
                if (sectionEnd < 0)
                {
                    sectionEnd = contentList.Count;
                }

                // The count argument limits the search to lines strictly between the section
                // header and sectionEnd.
                int entryIndex = contentList.FindIndex(sectionStart + 1, sectionEnd - sectionStart - 1,
                    content => !content.TrimStart().StartsWith(";") && content.Contains(regFile));
                if (entryIndex > -1)
                {
                    contentList.RemoveAt(entryIndex);
                }
            }
            // The file is rewritten even when no line was removed.
            File.WriteAllLines(iniFilePath, contentList.ToArray());

            setupIniInfo.IsReadOnly = isReadonly;
        }
    }
}
