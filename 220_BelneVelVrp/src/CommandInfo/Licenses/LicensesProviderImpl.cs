using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Vrp.Interfaces;
using BelneVel.Vrp.CommandInfo.Licenses.Commands;

namespace BelneVel.Vrp.CommandInfo.Licenses
{
    /// <summary>
    /// Represents the <see cref="ILicensesProvider"/> interface implementation.
    /// </summary>
    internal class LicensesProviderImpl : SyritiaComponent, ILicensesProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicensesProviderImpl"/> class.
        /// </summary>
        public LicensesProviderImpl()
        {

        }

        /// <summary>
        /// Gets the collection of offered commands.
        /// </summary>
        /// <value>
        /// A collection of offered commands.
        /// </value>
        public override IEnumerable Commands
        {
            // A new command instance is returned on every read.
            get { return new Command[] { new ShowLicensesCommand(this) }; }
        }

        /// <summary>
        /// Enabled only when the argument resolves to an existing directory, either as given or
        /// relative to the executable's folder.
        /// </summary>
        internal CommandStates GetLicStarterCommandState(string licenseFileDirectory)
        {
            if (!String.IsNullOrWhiteSpace(GetDirectoryFullPath(licenseFileDirectory)))
            {
                return CommandStates.Enabled;
            }
            return CommandStates.Disabled;
        }

        /// <summary>
        /// Start Windows Explorer with license directory
        /// </summary>
        /// <param name="licenseFileDirectory">
        /// The path of the directory which contain the license files.
        /// </param>
        public void ShowLicenses(string licenseFileDirectory)
        {
            // Resolved the same way as for the command state, so a relative name works here too.
            var dirPath = GetDirectoryFullPath(licenseFileDirectory);
            if (!String.IsNullOrWhiteSpace(dirPath))
            {
                // A directory path passed to the shell opens it in a file explorer window.
                Process.Start(dirPath);
            }
        }

        /// <summary>
        /// Checks the provided licenseFileDirectory folder and 
        /// determines its full path.
        /// </summary>
        [CanBeNull]
        private string GetDirectoryFullPath(string licenseFileDirectory)
        {
            // Null or empty means no directory, which disables the command.
            if (String.IsNullOrEmpty(licenseFileDirectory))
            {
                return null;
            }
            // A path that already exists, absolute or relative to the current working directory,
            // is used unchanged.
            if (Directory.Exists(licenseFileDirectory))
            {
                return licenseFileDirectory;
            }
            // Fallback relative to the entry executable's folder. With no entry assembly the ?.
            // yields null, GetDirectoryName returns null, and the method gives up.
            var pathByExecutableLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location);
            if (String.IsNullOrWhiteSpace(pathByExecutableLocation))
            {
                return null;
            }
            // E.g. "Licenses" with the executable in "<app>" becomes "<app>\Licenses".
            var retVal = Path.Combine(pathByExecutableLocation, licenseFileDirectory);
            // Any of these conditions yields null, so the caller disables the command or does
            // nothing.
            if (String.IsNullOrWhiteSpace(retVal) || retVal.IndexOfAny(Path.GetInvalidPathChars()) >= 0
                || !Directory.Exists(retVal))
            {
                return null;
            }

            return retVal;
        }
    }
}
