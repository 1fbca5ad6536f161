using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;
using System;
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.Logging
{
    /// <summary>
    /// Reads option installation logs back. The result is never null; an empty sequence means no
    /// entries were found.
    /// </summary>
    public interface IOptionInstallationLoggerParser
    {
        /// <summary>
        /// Parses the option installation log into a list of strings.
        /// </summary>
        /// <param name="optionData"></param>
        /// <param name="type">The installation action of foreseen kop file.</param>
        /// <param name="categoriesToParse"></param>
        /// <returns>A list of logged strings.</returns>
        [NotNull]
        IEnumerable<string> Parse([NotNull] OptionData optionData, InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse);
        
        /// <summary>
        /// Parses the option installation log into a list of strings.
        /// </summary>
        /// <param name="optionName">Option name</param>
        /// <param name="optionVersion">Option verion</param>
        /// <param name="type">The installation action of foreseen kop file</param>
        /// <param name="categoriesToParse">Categories to parse</param>
        /// <returns></returns>
        [NotNull]
        IEnumerable<string> Parse([NotNull] string optionName, Version optionVersion, InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse);

        /// <summary>
        /// Parses the option installation log into a list of strings.
        /// </summary>
        /// <param name="optionDescription">Option name and version</param>
        /// <param name="type">The installation action of foreseen kop file</param>
        /// <returns></returns>
        [NotNull]
        IEnumerable<string> Parse([NotNull] IOptionDescription optionDescription, InstallationAction type, IEnumerable<LoggingCategory> categoriesToParse);
    }
}
