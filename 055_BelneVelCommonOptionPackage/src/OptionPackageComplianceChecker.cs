/*
 * Decides whether the current option package in a store meets the compliance rules for its display
 * name, its KrcSetup Setup.ini and the .reg files under KrcSetup. IsCompliant runs the three
 * checks in a fixed order and ANDs their results. It catches any exception per check, so an
 * exception in one area counts as a failure there and does not stop the remaining checks. Each
 * broken rule is reported as a MessageLogger warning keyed by a message id, not returned as text.
 * The INI case-sensitivity switch is a static setting, changed before any file is parsed and left
 * changed afterwards.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.CoreUtil.IniParser;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.OptionPackage
{
    [PublicAPI]
    public static class OptionPackageComplianceChecker
    {
        /// <summary>
        ///     Check if an <see cref="IOptionPackageStore" /> is compliant.
        /// </summary>
        /// <param name="optionPackageStore">The <see cref="IOptionPackageStore" /> that will be checked.</param>
        /// <returns>True of the <see cref="IOptionPackageStore" /> is compliant, false otherwise.</returns>
        public static bool IsCompliant([NotNull] IOptionPackageStore optionPackageStore)
        {
            var compliant = true;
            // Must be set before the IniFile.FromFile calls in the checks below, because they read
            // this shared static setting.
            IniFileSettings.CaseSensitive = false;
            try
            {
                // The right side of &= is always evaluated, so later checks still run and log
                // their warnings after an earlier one has failed.
                compliant &= IsOptionPackageDisplayNameValid(optionPackageStore.Current);
            }
            catch (Exception e)
            {
                // A thrown check counts as non-compliant. The last warning argument names the area
                // that failed: "metadata" here, then "setup.ini" and "TPEG.reg" below.
                compliant = false;
                MessageLogger.WriteWarning("General", "GeneralComplianceError", null, "metadata");
                DebugLogger.WriteError(e);
            }

            try
            {
                compliant &= IsSetupIniCompliant(optionPackageStore);
            }
            catch (Exception e)
            {
                compliant = false;
                MessageLogger.WriteWarning("General", "GeneralComplianceError", null, "setup.ini");
                DebugLogger.WriteError(e);
            }

            try
            {
                compliant &= IsRegFileCompliant(optionPackageStore);
            }
            catch (Exception e)
            {
                compliant = false;
                MessageLogger.WriteWarning("General", "GeneralComplianceError", null, "TPEG.reg");
                DebugLogger.WriteError(e);
            }

            return compliant;
        }

        /// <summary>
        /// Compares DisplayName against the shared pattern, but the warning shows Name. A null
        /// DisplayName makes Regex.IsMatch throw, which IsCompliant turns into the general metadata
        /// warning.
        /// </summary>
        internal static bool IsOptionPackageDisplayNameValid([NotNull] IOptionPackage optionPackage)
        {
            var isInCompliant = true;
            if (!Regex.IsMatch(optionPackage.DisplayName, RegularExpressions.OptionPackageDisplayName))
            {
                isInCompliant = false;
                MessageLogger.WriteWarning("General", "ComplianceErrKopName", null, optionPackage.Name);
            }
            return isInCompliant;
        }

        internal static bool IsRegFileCompliant([NotNull] IOptionPackageStore optionPackageStore)
        {
            var isCompliant = true;
            
            // For a package with a defined installation type, the absence of the Reg folder counts
            // as compliant.
            if (optionPackageStore.Current.OptionInstallationType != OptionInstallationType.Undefined
                && !Directory.Exists(Path.Combine(optionPackageStore.KopTempDirPath, @"KrcSetup\INTERNAT\KRCUPD\Reg")))
            {
                return true;
            }

            // For a defined installation type, the presence of the Reg folder fails the check at
            // once, and no warning is logged here. Only packages with an Undefined type go on to
            // the file scan below.
            if (optionPackageStore.Current.OptionInstallationType != OptionInstallationType.Undefined
                && Directory.Exists(Path.Combine(optionPackageStore.KopTempDirPath, @"KrcSetup\INTERNAT\KRCUPD\Reg")))
            {
                return false;
            }

            // Searches the KrcSetup directory recursively. The relative path below is taken
            // against KopTempDirPath, so the KrcSetup directory has to lie inside the temp folder
            // for the location comparison to make sense.
            var regFiles = Directory.GetFiles(optionPackageStore.Current.KrcSetupDirectory.PathOnDisk, @"*.reg", SearchOption.AllDirectories);
            foreach (var regFile in regFiles)
            {
                var relativeName = PathExtended.GetRelativePath(optionPackageStore.KopTempDirPath, Path.GetDirectoryName(regFile));
                var relativeNameWithReg = Path.Combine(relativeName, Path.GetFileName(regFile) ?? string.Empty);

                // The folder holding the .reg file must be exactly the Reg folder, ignoring case.
                // A file in a subfolder of Reg, or anywhere else under KrcSetup, is reported. The
                // location check and the key check both run for the same file.
                if (!relativeName.Equals(@"KrcSetup\INTERNAT\KRCUPD\Reg", StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageLogger.WriteWarning("General", "ComplianceErrRegLocation", null, relativeNameWithReg, @"KrcSetup\INTERNAT\KRCUPD\Reg");
                    isCompliant = false;
                }

                // The .reg file is read as an INI file, whose section headers are registry key
                // paths. The section is built from the option name, e.g. option "MyOpt" gives
                // "HKEY_LOCAL_MACHINE\Software\BelneVel GmbH\Options\MyOpt".
                var iniFile = IniFile.FromFile(regFile);
                var regOptionSection = Path.Combine(@"HKEY_LOCAL_MACHINE\Software\BelneVel GmbH\Options", optionPackageStore.Current.Name);
                if (iniFile.ContainsSection(regOptionSection))
                {
                    // Value names are looked up with their quotes because .reg files write them
                    // quoted. Each of these four values found in the option's key gives its own
                    // warning.
                    foreach (var entry in new[] {"\"Name\"", "\"Version\"", "\"Build\"", "\"DLL\""})
                    {
                        if (iniFile[regOptionSection].ContainsKey(entry))
                        {
                            MessageLogger.WriteWarning("General", "ComplianceErrRegKey", null, regFile, entry);
                            isCompliant = false;
                        }
                    }
                }
            }
            return isCompliant;
        }

        internal static bool IsSetupIniCompliant([NotNull] IOptionPackageStore optionPackageStore)
        {
            string setupIniFile = Path.Combine(optionPackageStore.KopTempDirPath, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini");
            // A missing Setup.ini is compliant for a defined installation type. For an Undefined
            // type it fails on the next check, without logging a warning.
            if (optionPackageStore.Current.OptionInstallationType != OptionInstallationType.Undefined && !File.Exists(setupIniFile))
            {
                return true;
            }

            if (!File.Exists(setupIniFile))
            {
                return false;
            }

            bool isCompliant = true;
            var setupFile = IniFile.FromFile(setupIniFile);

            // Returns early so the entry checks never index a missing section.
            if (!setupFile.ContainsSection("RegOption"))
            {
                MessageLogger.WriteWarning("General", "ComplianceErrSectionMissing", null, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini", "RegOption");
                return false;
            }

            // All four entries are checked even after one fails, so every wrong entry is logged.
            // The expected values are compared as literal text, so the %Option% placeholders must
            // appear unexpanded in the file.
            isCompliant &= CheckEntry("Name", "RegOption", setupFile, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini", "%Option%");

            isCompliant &= CheckEntry("Version", "RegOption", setupFile, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini", "%Version%");

            isCompliant &= CheckEntry("Build", "RegOption", setupFile, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini", "%Build%");

            isCompliant &= CheckEntry("DLL", "RegOption", setupFile, @"KrcSetup\INTERNAT\KRCUPD\Setup.ini", @"C:\KRC_Option\%Option%\KRCTech.dll");

            return isCompliant;
        }

        /// <summary>
        /// A null or empty value is reported as missing. Any other value must equal expectedValue,
        /// ignoring case in the current culture, e.g. "%option%" matches "%Option%" but "MyOpt"
        /// does not.
        /// </summary>
        private static bool CheckEntry(string entryName, string sectionName, IniFile file, string filePath, string expectedValue)
        {
            var mayBeNameEntry = file[sectionName][entryName];
            var isCompliant = true;
            if (string.IsNullOrEmpty(mayBeNameEntry))
            {
                MessageLogger.WriteWarning("General", "ComplianceErrEntryMissing", null, filePath, sectionName, entryName);
                isCompliant = false;
            }
            else if (!mayBeNameEntry.Equals(expectedValue, StringComparison.CurrentCultureIgnoreCase))
            {
                MessageLogger.WriteWarning("General", "ComplianceErrEntry", null, filePath, sectionName, entryName, expectedValue);
                isCompliant = false;
            }

            return isCompliant;
        }
    }
}
