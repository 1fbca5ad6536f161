/*
 * Turns a naming pattern that contains $...$ aliases into a repository name by substituting device
 * info values. IsValidPattern substitutes placeholder values and reports the first problem it
 * finds. ProvideName substitutes real values and replaces failing characters with '_' instead of
 * rejecting the pattern. Both use the aliases that the constructor registers in SupportedAliases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkOnlineWorkVisual.Properties;

namespace BelneVel.WorkOnlineWorkVisual
{
    internal class RepositoryNameProvider
    {
        /// <summary>
        /// Each field holds plain letters, so validation checks the pattern text around the
        /// aliases. For example, "$RobotName$_x" is checked as "Name_x".
        /// </summary>
        [NotNull]
        private readonly FullDeviceInfo emptyDeviceInfo = new FullDeviceInfo
        {
            Name = "Name",
            HostName = "HostName",
            CellName = "CellName",
            RoboterType = "RoboterType",
            CurrentProjectName = "CurrentProjectName",
            BaseAddress = "BaseAddress",
        };

        /// <summary>
        /// '$' catches aliases that are unknown or misspelled and so are left after replacement;
        /// "$Robot$" keeps its '$' and is rejected. Space and both slash characters keep the name
        /// to a single segment without spaces.
        /// </summary>
        [NotNull]
        private readonly char[] invalidPatternChars = {'$', ' ', '/', '\\'};

        public RepositoryNameProvider()
        {
            SupportedAliases = new Dictionary<string, DeviceInfoAlias>();

            SupportedAliases["$RobotName$"] = new DeviceInfoAlias("$RobotName$",
                Resources.RobotNameDescription,
                x => x.Name ?? "[NoRobotName]");

            SupportedAliases["$ComputerName$"] = new DeviceInfoAlias("$ComputerName$",
                Resources.ComputerNameDescription,
                x => x.HostName ?? "[NoComputerName]");

            SupportedAliases["$CellName$"] = new DeviceInfoAlias("$CellName$",
                Resources.CellNameDescription,
                x => x.CellName ?? "[NoCellName]");

            SupportedAliases["$RobotType$"] = new DeviceInfoAlias("$RobotType$",
                Resources.RobotTypeDescription,
                x => x.RoboterType ?? "[NoRobotType]");

            SupportedAliases["$ProjectName$"] = new DeviceInfoAlias("$ProjectName$",
                Resources.ProjectNameDescription,
                x => x.CurrentProjectName ?? "[NoProjectName]");

            SupportedAliases["$BaseAddress$"] = new DeviceInfoAlias("$BaseAddress$",
                Resources.BaseAddressDescription,
                x => x.BaseAddress ?? "[NoBaseAddress]");
        }

        /// <summary>
        /// Keyed by the exact alias text. The setter is private, but the dictionary itself can
        /// still be modified by callers.
        /// </summary>
        public Dictionary<string, DeviceInfoAlias> SupportedAliases { get; private set; }

        public bool IsValidPattern(string pattern, out string errorMessage)
        {
            string replacedAliasesPattern = ReplaceAliases(emptyDeviceInfo, pattern);

            // The path check runs first, then the reserved characters are checked in array order,
            // so only the first failure is reported.
            if (!IsValidDirectoryName(replacedAliasesPattern))
            {
                errorMessage = Resources.InvalidCharacterInPath;
                return false;
            }

            foreach (var invalidCharacter in invalidPatternChars)
            {
                if (replacedAliasesPattern.Any(x => x == invalidCharacter))
                {
                    errorMessage = string.Format(Resources.InvalidPatternCharacter, invalidCharacter);
                    return false;
                }
            }

            errorMessage = null;
            return true;
        }

        [NotNull]
        public string ProvideName([NotNull] string pattern, [NotNull] FullDeviceInfo deviceInfo)
        {
            if (pattern == null)
                throw new ArgumentNullException(nameof(pattern));
            if (string.IsNullOrEmpty(pattern))
                throw new ArgumentException("Value cannot be empty.", nameof(pattern));
            if (deviceInfo == null)
                throw new ArgumentNullException(nameof(deviceInfo));

            // Invalid characters are replaced by '_' instead of rejected. Space, $ and slash
            // characters are escaped even when the path check passes.
            var replacedAliasesPattern = ReplaceAliases(deviceInfo, pattern);
            // Example: a device Name of "Robot 1" with the pattern "$RobotName$" passes the path
            // check but contains a space, so the result is "Robot_1".
            if (!IsValidDirectoryName(replacedAliasesPattern) ||
                replacedAliasesPattern.IndexOfAny(invalidPatternChars) >= 0)
            {
                replacedAliasesPattern = EscapeInvalidCharacters(replacedAliasesPattern);
            }

            return replacedAliasesPattern;
        }

        private string EscapeInvalidCharacters(string name)
        {
            // Every character the platform rejects in file names becomes '_', then the reserved
            // pattern characters do too, so the result contains neither.
            foreach (var invalidCharacter in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(invalidCharacter, '_');
            }
            foreach (var invalidCharacter in invalidPatternChars)
            {
                name = name.Replace(invalidCharacter, '_');
            }

            return name;
        }

        private bool IsValidDirectoryName(string namePattern)
        {
            try
            {
                // Only the fact that GetFullPath throws matters; its result is discarded. An empty
                // string or characters rejected by the platform's path rules throw, and any
                // exception counts as invalid.
                Path.GetFullPath(namePattern);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string ReplaceAliases(FullDeviceInfo deviceInfo, string namePattern)
        {
            foreach (var supportedAlias in SupportedAliases)
            {
                // Each alias's function runs once per call even when the alias does not occur.
                // Replace is case-sensitive and replaces every occurrence, so
                // "$RobotName$-$RobotName$" with Name "R1" gives "R1-R1".
                namePattern = namePattern.Replace(supportedAlias.Key, supportedAlias.Value.Replace(deviceInfo));
            }

            return namePattern;
        }
    }
}
