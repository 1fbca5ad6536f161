/*
 * Classifies an option as protected from removal. It first asks the injected project access
 * whether the active project uses the option, opening the solution only for the check. Failing
 * that, it reads a "Noremove" value from three local-machine registry keys named after the option.
 * The project access is the only instance state.
 */
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.Win32;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Implementation of the <see cref="IOptionPackageProtectionChecker"/> interface for the Controller.
    /// </summary>
    public class ControllerOptionPackageProtectionChecker : IOptionPackageProtectionChecker
    {
        /// <summary>
        /// Registry roots under which the option name is appended as a subkey.
        /// </summary>
        private const string ExternalOptionRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string SecurityOptionRegistryKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\";

        private readonly IProjectAccess projectAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerOptionPackageProtectionChecker"/> class.
        /// </summary>
        /// <param name="projectAccess">The project access.</param>
        public ControllerOptionPackageProtectionChecker([NotNull] IProjectAccess projectAccess)
        {
            if (projectAccess == null)
            {
                throw new System.ArgumentNullException("projectAccess");
            }

            this.projectAccess = projectAccess;
        }

        /// <summary>
        /// Checks the option package protection.
        /// </summary>
        /// <param name="optionName">Name of the option.</param>
        /// <returns>State of option package which is represented by <see cref="OptionProtectionState"/>.</returns>
        public OptionProtectionState GetOptionProtectionState(string optionName)
        {
            // Checked first, so PartOfActiveProject wins over BuildIn when both apply.
            if (IsPartOfActiveProject(optionName))
            {
                return OptionProtectionState.PartOfActiveProject;
            }

            return IsBuildIn(optionName)
                       ? OptionProtectionState.BuildIn
                       : OptionProtectionState.NotProtected;
        }

        /// <summary>
        /// Any one of the three keys marked non-removable makes the option built-in. Missing keys
        /// count as removable.
        /// </summary>
        private static bool IsBuildIn(string optionName)
        {
            if (!UninstallCheck(OpenRegistryKey(Path.Combine(SecurityOptionRegistryKey, optionName))))
            {
                return true;
            }

            if (!UninstallCheck(OpenRegistryKey(Path.Combine(@"SOFTWARE\BelneVel GmbH\Options\", optionName))))
            {
                return true;
            }

            return !UninstallCheck(OpenRegistryKey(Path.Combine(ExternalOptionRegistryKey, optionName)));
        }

        private static RegistryKey OpenRegistryKey(string path)
        {
            return Registry.LocalMachine.OpenSubKey(path);
        }

        /// <summary>
        /// Returns true for "removable". It returns false only for a DWORD 1 or the string "1". A
        /// missing key, a missing value, 0, "0" or any other content all return true.
        /// </summary>
        private static bool UninstallCheck(RegistryKey regKey)
        {
            if (regKey == null)
            {
                return true;
            }

            var noremove = regKey.GetValue("Noremove");
            if (noremove == null)
            {
                return true;
            }

            if (noremove is int && (int)noremove == 1)
            {
                return false;
            }

            return !(noremove is string && Equals(noremove, "1"));
        }

        private bool IsPartOfActiveProject(string optionName)
        {
            // Without project info the solution is never touched and the option counts as unused.
            if (!projectAccess.IsProjectInfoAvailable(projectAccess.GetActiveProjectInfo()))
            {
                return false;
            }

            // Remembers whether the caller already had the solution open, so the finally block
            // closes only a solution this method opened itself.
            var mustClose = !projectAccess.ObjectStore.Solution.IsOpen;
            try
            {
                if (mustClose)
                {
                    projectAccess.ObjectStore.Solution.Open(projectAccess.ActiveProjectPath);
                }

                // Identifiers are compared case-insensitively with invariant culture.
                return projectAccess.GetOptionsFromActiveProject().Any(option => option.Identifier.Equals(optionName, System.StringComparison.InvariantCultureIgnoreCase));
            }
            finally
            {
                if (mustClose)
                {
                    projectAccess.ObjectStore.Solution.Close();
                }
            }
        }
    }
}
