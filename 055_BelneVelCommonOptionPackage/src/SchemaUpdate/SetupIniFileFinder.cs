/*
 * Locates the setup, update, reinstall and uninstall INI files in an option package's KRC setup
 * directory and returns their full paths, or null on any failure. Setup and update paths come from
 * the [Setup] or [Update] section of the master _Setup.ini in that directory. Reinstall and
 * uninstall paths take two hops: first the on-disk ReInstall.ini or UnInstall.ini is found, then
 * its [Case A] or own-named section names the final INI. The on-disk file comes from the setup
 * INI's [CopyFiles] section or else from INTERNAT\KRCUPD. Each failure is logged unless the
 * installation type is Manual, and %SourceDir% is replaced by the setup directory path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Common.OptionPackage.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage.SchemaUpdate
{
    internal class SetupIniFileFinder
    {
        /// <summary>
        /// Section names here go to IniFileParser, which matches case-insensitively and falls back
        /// to a prefix match, so "Case A" would also find a section named "Case AB".
        /// </summary>
        private const string CaseASectionName = "Case A";
        private const string CopieFIlesSection = "CopyFiles";
        private const string KRCUPDPathRelative = @"INTERNAT\KRCUPD";
        private const string MasterReinstallIni = "Reinstall.ini";
        private const string MasterSetupIni = "_Setup.ini";
        private const string MasterUninstallIni = "UnInstall.ini";
        private const string ReistallIniSectionName = "ReInstall";
        private const string SetupIniSectionName = "Setup";
        private const string UnistallIniSectionName = "UnInstall";
        private const string UpdateIniSectionName = "Update";

        internal static string FindReinstallIniFile(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            var reinstallIniOnDisk = ReinstallIniOnDisk(krcSetupDirectoryPath, optionInstallationType);
            // Manual installations stay silent: every failure still returns null, but no error is
            // queued.
            var logToQueue = optionInstallationType != OptionInstallationType.Manual;

            if (reinstallIniOnDisk == null)
            {
                return null;
            }

            // [Case A] is read first and [ReInstall] only if it yields no line ending in ".ini".
            // The first such line wins, and the ending is checked on the whole raw line,
            // case-sensitively.
            var reinstallIniInIniOnDisk = IsIniFileInSection(
                krcSetupDirectoryPath,
                () => IniFileParser.GetSectionEntriesPartsFiltered(reinstallIniOnDisk, CaseASectionName, LinePart.Right, s => s.EndsWith(".ini"), false).FirstOrDefault(),
                () => IniFileParser.GetSectionEntriesPartsFiltered(reinstallIniOnDisk, ReistallIniSectionName, LinePart.Right, s => s.EndsWith(".ini"), false).FirstOrDefault());

            // File.Exists returns false for a null path, so this branch also covers neither
            // section producing an entry.
            if (!File.Exists(reinstallIniInIniOnDisk))
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorSetupIniDoesNotExist",
                        typeof(Resources).FullName,
                        Path.GetFileName(reinstallIniInIniOnDisk),
                        $"[{CaseASectionName}] / [{ReistallIniSectionName}]",
                        Path.GetFileName(reinstallIniOnDisk));
                }

                return null;
            }

            return reinstallIniInIniOnDisk;
        }

        internal static string FindSetupIniFile(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            return FindIniFile(krcSetupDirectoryPath, optionInstallationType, SetupIniSectionName);
        }

        internal static string FindUninstallIniFile(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            // UninstallIniOnDisk mirrors ReinstallIniOnDisk, and the flow after it matches
            // FindReinstallIniFile, with [UnInstall] as the fallback section.
            var uninstallIniOnDisk = UninstallIniOnDisk(krcSetupDirectoryPath, optionInstallationType);
            var logToQueue = optionInstallationType != OptionInstallationType.Manual;

            if (uninstallIniOnDisk == null)
            {
                return null;
            }

            var uninstallIniInIniOnDisk = IsIniFileInSection(
                krcSetupDirectoryPath,
                () => IniFileParser.GetSectionEntriesPartsFiltered(uninstallIniOnDisk, CaseASectionName, LinePart.Right, s => s.EndsWith(".ini"), false).FirstOrDefault(),
                () => IniFileParser.GetSectionEntriesPartsFiltered(uninstallIniOnDisk, UnistallIniSectionName, LinePart.Right, s => s.EndsWith(".ini"), false).FirstOrDefault());

            // As in FindReinstallIniFile, a null entry also lands here and is logged with a null
            // file name.
            if (!File.Exists(uninstallIniInIniOnDisk))
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorSetupIniDoesNotExist",
                        typeof(Resources).FullName,
                        Path.GetFileName(uninstallIniInIniOnDisk),
                        $"[{CaseASectionName}] / [{UnistallIniSectionName}]",
                        Path.GetFileName(uninstallIniOnDisk));
                }

                return null;
            }

            return uninstallIniInIniOnDisk;
        }

        internal static string FindUpdateIniFile(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            return FindIniFile(krcSetupDirectoryPath, optionInstallationType, UpdateIniSectionName);
        }

        internal static string FindMasterSetupIniFile(string krcSetupDirectoryPath)
        {
            // Only the top level of the directory is searched, and the name must equal
            // "_Setup.ini" exactly, so "_setup.ini" is not found.
            return GetMasterSetupIniFileAsIniFile(Directory.GetFiles(krcSetupDirectoryPath, "*.ini"), MasterSetupIni);
        }

        private static string FindIniFile(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType, string sectionToLook)
        {
            var masterSetupIni = GetMasterSetupIniFileAsIniFile(Directory.GetFiles(krcSetupDirectoryPath, "*.ini"), MasterSetupIni);
            var logToQueue = optionInstallationType != OptionInstallationType.Manual;

            // A missing master file ends the lookup before any section is read.
            if (string.IsNullOrEmpty(masterSetupIni))
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorMasterSetupIniDoesNotExist",
                        typeof(Resources).FullName);
                }

                return null;
            }

            // The StartsWith check runs on the whole raw line, so the key must begin with "Ini" in
            // that exact case. Comment lines were already dropped by IniFileParser, and any '///'
            // condition is cut from the returned part.
            var iniFile = IniFileParser.GetSectionEntriesPartsFiltered(masterSetupIni, sectionToLook, LinePart.Right, s => s.StartsWith("Ini"), false).FirstOrDefault();
            // Null means the section is absent or has no line starting with "Ini"; both are logged
            // as a missing section.
            if (iniFile == null)
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorSectionDoesNotExist",
                        typeof(Resources).FullName,
                        $"[{sectionToLook}]",
                        MasterSetupIni);
                }

                return null;
            }

            // For example, an entry of "%SourceDir%\KRC\Setup.ini" with setup directory C:\Opt
            // becomes C:\Opt\KRC\Setup.ini; the placeholder match is case-sensitive.
            var iniFilePathInSetup = iniFile.Trim().Replace(@"%SourceDir%", krcSetupDirectoryPath);

            if (!File.Exists(iniFilePathInSetup))
            {
                if (logToQueue)
                {
                    // The log names only the file part of the unresolved entry, together with the
                    // section and the master file.
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorSetupIniDoesNotExist",
                        typeof(Resources).FullName,
                        Path.GetFileName(iniFile),
                        $"[{sectionToLook}]",
                        MasterSetupIni);
                }

                return null;
            }

            return iniFilePathInSetup;
        }

        private static string GetMasterSetupIniFileAsIniFile(IEnumerable<string> filePaths, string masterIni)
        {
            // Compares the file name exactly and case-sensitively, returning the first match in
            // enumeration order, or null if none.
            return filePaths.FirstOrDefault(filePath => Path.GetFileName(filePath) == masterIni);
        }

        /// <summary>
        /// The functions are called lazily in order, so a later section is read only when every
        /// earlier one returned null. The hit is trimmed and has %SourceDir% replaced.
        /// </summary>
        private static string IsIniFileInSection(string krcSetupDirectoryPath, params Func<string>[] functions)
        {
            foreach (var func in functions)
            {
                var sectionEntry = func();

                if (sectionEntry != null)
                {
                    return sectionEntry.Trim().Replace(@"%SourceDir%", krcSetupDirectoryPath);
                }
            }

            return null;
        }

        private static string ReinstallIniOnDisk(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            // Calling FindSetupIniFile here may already queue errors about the master file or its
            // [Setup] section before the KRCUPD fallback below is tried.
            var setupIniFile = FindSetupIniFile(krcSetupDirectoryPath, optionInstallationType);
            var logToQueue = optionInstallationType != OptionInstallationType.Manual;

            if (!string.IsNullOrEmpty(setupIniFile))
            {
                // The filter tests the start of the raw [CopyFiles] line, ignoring case, and the
                // returned piece is the LinePart.Right part of that line.
                var sectionEntry = IniFileParser.GetSectionEntriesPartsFiltered(
                        setupIniFile,
                        CopieFIlesSection,
                        LinePart.Right,
                        s => s.StartsWith(@"%ReinstDir%\ReInstall.ini", StringComparison.OrdinalIgnoreCase),
                        false).FirstOrDefault();

                // An empty or missing entry is reported as a missing [CopyFiles] section, naming
                // the setup INI file.
                if (string.IsNullOrEmpty(sectionEntry))
                {
                    if (logToQueue)
                    {
                        MessageLogger.WriteError(
                            MessageCategory.General,
                            "ErrorSectionDoesNotExist",
                            typeof(Resources).FullName,
                            $"[{CopieFIlesSection}]",
                            Path.GetFileName(setupIniFile));
                    }

                    return null;
                }

                var reinstallIni = sectionEntry.Trim().Replace(@"%SourceDir%", krcSetupDirectoryPath);

                if (!File.Exists(reinstallIni))
                {
                    if (logToQueue)
                    {
                        MessageLogger.WriteError(
                            MessageCategory.General,
                            "ErrorSetupIniDoesNotExist",
                            typeof(Resources).FullName,
                            Path.GetFileName(sectionEntry),
                            $"[{CopieFIlesSection}]",
                            Path.GetFileName(setupIniFile));
                    }

                    return null;
                }

                return reinstallIni;
            }

            // Used only when no setup INI was found; for C:\Opt the checked file is
            // C:\Opt\INTERNAT\KRCUPD\Reinstall.ini.
            var oldKRCUPD = $@"{krcSetupDirectoryPath}\{KRCUPDPathRelative}";
            bool hasReinstallIni = File.Exists($@"{oldKRCUPD}\{MasterReinstallIni}");

            if (!hasReinstallIni)
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorFileDoesNotExist",
                        typeof(Resources).FullName,
                        Path.Combine(KRCUPDPathRelative, MasterReinstallIni));
                }

                return null;
            }

            return $@"{oldKRCUPD}\{MasterReinstallIni}";
        }

        private static string UninstallIniOnDisk(string krcSetupDirectoryPath, OptionInstallationType optionInstallationType)
        {
            var setupIniFile = FindSetupIniFile(krcSetupDirectoryPath, optionInstallationType);
            var logToQueue = optionInstallationType != OptionInstallationType.Manual;

            if (!string.IsNullOrEmpty(setupIniFile))
            {
                // Same lookup as for the reinstall file, with the raw line required to start with
                // %UninstDir%\UnInstall.ini.
                var sectionEntry = IniFileParser.GetSectionEntriesPartsFiltered(
                    setupIniFile,
                    CopieFIlesSection,
                    LinePart.Right,
                    s => s.StartsWith(@"%UninstDir%\UnInstall.ini", StringComparison.OrdinalIgnoreCase),
                    false).FirstOrDefault();

                if (string.IsNullOrEmpty(sectionEntry))
                {
                    if (logToQueue)
                    {
                        MessageLogger.WriteError(
                            MessageCategory.General,
                            "ErrorSectionDoesNotExist",
                            typeof(Resources).FullName,
                            $"[{CopieFIlesSection}]",
                            Path.GetFileName(setupIniFile));
                    }

                    return null;
                }

                var uninstallIni = sectionEntry.Trim().Replace(@"%SourceDir%", krcSetupDirectoryPath);

                if (!File.Exists(uninstallIni))
                {
                    if (logToQueue)
                    {
                        MessageLogger.WriteError(
                            MessageCategory.General,
                            "ErrorSetupIniDoesNotExist",
                            typeof(Resources).FullName,
                            Path.GetFileName(sectionEntry),
                            $"[{CopieFIlesSection}]",
                            Path.GetFileName(setupIniFile));
                    }

                    return null;
                }

                return uninstallIni;
            }

            // Fallback when no setup INI exists: C:\Opt gives
            // C:\Opt\INTERNAT\KRCUPD\UnInstall.ini.
            var oldKRCUPD = $@"{krcSetupDirectoryPath}\{KRCUPDPathRelative}";
            var hasUninstallIni = File.Exists($@"{oldKRCUPD}\{MasterUninstallIni}");

            if (!hasUninstallIni)
            {
                if (logToQueue)
                {
                    MessageLogger.WriteError(
                        MessageCategory.General,
                        "ErrorFileDoesNotExist",
                        typeof(Resources).FullName,
                        Path.Combine(KRCUPDPathRelative, MasterUninstallIni));
                }

                return null;
            }

            return $@"{oldKRCUPD}\{MasterUninstallIni}";
        }
    }
}
