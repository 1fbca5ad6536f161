/*
 * Adds the script runner's folder to, or removes it from, the Windows search path through an
 * indirection. A WVSR environment variable holds the folder, and the PATH value gets a literal
 * %WVSR% entry. AllUsers chooses the machine environment key or the current user's Environment
 * key, both for the registry edits and for the environment variable target. Register and
 * Unergister each read the raw PATH value, add or cut the token and write the result back.
 */
using System;
using System.IO;
using System.Reflection;
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;
using Landalia.Logging;
using Microsoft.Win32;

namespace WorkVisual.ScriptRunner.Commands.Register
{
    public class RegisterCommand : ICommand<RegisterArguments>
    {
        private const string PathVariableName = "PATH";

        /// <summary>
        /// Registry location of the machine-wide environment variables under HKEY_LOCAL_MACHINE;
        /// the current-user variant is the Environment key under HKEY_CURRENT_USER.
        /// </summary>
        private const string LocalMachineRegistryPathVariable =
            @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

        private const string CurrentUserRegistryPathVariable = @"Environment";
        private const string WvsrVariableName = "WVSR";
        private readonly ILogger logger = LoggerFactory.GetLogger<RegisterCommand>();

        #region Public Properties

        public void Execute()
        {
            // Remove takes precedence, so with -del nothing is registered.
            if (Arguments.Remove)
            {
                Unergister();
                return;
            }

            Register();
        }

        public RegisterArguments Arguments { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads PATH with DoNotExpandEnvironmentNames so that references such as %WVSR% stay as
        /// literal text and can be searched for; a missing PATH value yields an empty string.
        /// </summary>
        private string GetPathVariableValue()
        {
            using (RegistryKey environmentKey = Arguments.AllUsers
                ? Registry.LocalMachine
                : Registry.CurrentUser)
            {
                string registryPath = Arguments.AllUsers
                    ? LocalMachineRegistryPathVariable
                    : CurrentUserRegistryPathVariable;

                using (RegistryKey pathVariableKey = environmentKey.OpenSubKey(registryPath, true))
                {
                    return pathVariableKey?.GetValue(PathVariableName, string.Empty,
                                          RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
                }
            }
        }

        private void Register()
        {
            var target = Arguments.AllUsers ? EnvironmentVariableTarget.Machine : EnvironmentVariableTarget.User;

            // Append variable to List
            var pathVariableValue = GetPathVariableValue();

            // The token check ignores case, so registering again does not add a second entry.
            // Example: a PATH of A;B; has its trailing semicolon trimmed and becomes A;B;%WVSR%.
            if (pathVariableValue.IndexOf("%WVSR%", StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                SetPathVariableValue(pathVariableValue.TrimEnd(';') + ";%WVSR%");
            }

            // The folder of the running executable is the value %WVSR% will expand to.
            var directory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            Environment.SetEnvironmentVariable(WvsrVariableName, directory, target);
            logger.Info("Added " + directory + " to PATH variable");
        }

        private void SetPathVariableValue(string value)
        {
            using (RegistryKey environmentKey = Arguments.AllUsers
                ? Registry.LocalMachine
                : Registry.CurrentUser)
            {
                string registryPath = Arguments.AllUsers
                    ? LocalMachineRegistryPathVariable
                    : CurrentUserRegistryPathVariable;

                using (RegistryKey pathVariableKey = environmentKey.OpenSubKey(registryPath, true))
                {
                    if (pathVariableKey == null)
                    {
                        return;
                    }

                    // ExpandString lets Windows expand %WVSR% when PATH is used, which a plain
                    // string value would not allow.
                    pathVariableKey.SetValue(PathVariableName, value, RegistryValueKind.ExpandString);
                }
            }
        }

        private void Unergister()
        {
            var target = Arguments.AllUsers ? EnvironmentVariableTarget.Machine : EnvironmentVariableTarget.User;

            // Passing null deletes the WVSR variable at the chosen target.
            Environment.SetEnvironmentVariable(WvsrVariableName, null, target);

            var pathVariableValue = GetPathVariableValue();

            var index = pathVariableValue.IndexOf("%WVSR%", StringComparison.InvariantCultureIgnoreCase);

            if (index >= 0)
            {
                // WVSR plus its two percent signs is six characters, the length of %WVSR%.
                // Example: A;B;%WVSR% becomes A;B;, and trimming the trailing semicolon gives A;B.
                string newPath = pathVariableValue.Remove(index, WvsrVariableName.Length + 2).TrimEnd(';');
                SetPathVariableValue(newPath);
            }

            logger.Info(
                "Script runner location removed from the PATH variable. Use complete path to script runner to execute your scripts.");
        }



        #endregion
    }
}
