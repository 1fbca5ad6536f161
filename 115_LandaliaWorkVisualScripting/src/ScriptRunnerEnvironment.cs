using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using Path = System.IO.Path;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// An implementation of the script running environment class.
    /// </summary>
    /// <seealso cref="Landalia.WorkVisual.Scripting.IScriptRunnerEnvironment" />
    public class ScriptRunnerEnvironment : IScriptRunnerEnvironment
    {
        private readonly IDictionary<string, string> scriptArguments;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptRunnerEnvironment" /> class.
        /// </summary>
        /// <param name="pathService">The path service.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="pathService"/>
        /// </exception>
        public ScriptRunnerEnvironment([NotNull] ISyritiaApplicationPathService pathService, IScriptExecutionOptions executionOptions)
        {
            if (pathService == null)
            {
                throw new ArgumentNullException(nameof(pathService));
            }

            // All values are read once at construction; later changes to application paths or
            // profile are not reflected.
            this.ApplicationName = TheApplication.ProductName;
            this.ApplicationDirectory = TheApplication.ApplicationStartupPath;
            this.UserDataDirectory = ApplicationPaths.UserDataPath;
            this.ApplicationDataDirectory = ApplicationPaths.ApplicationDataPath;
            this.TempDirectory = ApplicationPaths.TempPath;
            // Each user folder comes from the path service with a subfolder of the user data
            // directory as fallback, for example UserData\Projects.
            this.UserProjectsDirectory = pathService.GetPath("%UserProjects%", Path.Combine(this.UserDataDirectory, "Projects"));
            this.UserSnippetsDirectory = pathService.GetPath("%UserSnippets%", Path.Combine(this.UserDataDirectory, "Snippets"));
            this.UserTemplatesDirectory = pathService.GetPath("%UserTemplates%", Path.Combine(this.UserDataDirectory, "Templates"));
            this.UserRepositoriesDirectory = pathService.GetPath("%UserRepositories%", Path.Combine(this.UserDataDirectory, "Repositories"));
            this.DownloadedOptionsDirectory = pathService.GetPath("%DownloadedOptions%", Path.Combine(this.UserDataDirectory, "DownloadedOptions"));
            this.DownloadedProjectsDirectory = pathService.GetPath("%DownloadedProjects%", Path.Combine(this.UserDataDirectory, "DownloadedProjects"));
            this.DeviceDescriptionsDirectory = pathService.GetPath("%DeviceDescriptions%", Path.Combine(this.UserDataDirectory, "DeviceDescriptions"));
            // Missing options give an empty argument set, so lookups fall back to their defaults
            // instead of failing on null.
            this.scriptArguments = executionOptions?.ScriptArguments ?? new Dictionary<string, string>();
            this.ScriptEntryPath = executionOptions?.ScriptPath;
            this.ActiveOptionProfile = TheApplication.OptionPackagesProfileName;
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// Gets the application directory.
        /// </summary>
        public string ApplicationDirectory { get; }

        /// <summary>
        /// Gets the script entry path.
        /// The entry path of the running script.
        /// </summary>
        public string ScriptEntryPath { get; }

        /// <summary>
        /// Gets the user projects directory.
        /// </summary>
        public string UserProjectsDirectory { get; }

        /// <summary>
        /// Gets the user data directory.
        /// </summary>
        public string UserDataDirectory { get; }

        /// <summary>
        /// Gets the temporary directory.
        /// </summary>
        public string TempDirectory { get; }

        /// <summary>
        /// Gets the user snippets directory.
        /// </summary>
        public string UserSnippetsDirectory { get; }

        /// <summary>
        /// Gets the user templates directory.
        /// </summary>
        public string UserTemplatesDirectory { get; }

        /// <summary>
        /// Gets the user repositories directory.
        /// </summary>
        public string UserRepositoriesDirectory { get; }

        /// <summary>
        /// Gets the option pack downloads directory.
        /// </summary>
        public string DownloadedOptionsDirectory { get; }

        /// <summary>
        /// Gets the downloaded projects directory.
        /// </summary>
        public string DownloadedProjectsDirectory { get; }

        /// <summary>
        /// Gets the device descriptions directory.
        /// </summary>
        public string DeviceDescriptionsDirectory { get; }

        /// <summary>
        /// Gets the application data directory.
        /// </summary>
        public string ApplicationDataDirectory { get; }

        /// <summary>
        /// Gets the active option profile name
        /// </summary>
        public string ActiveOptionProfile { get; }

        /// <inheritdoc />
        public T GetArgument<T>(string argumentName)
        {
            // Without a default, a missing argument throws a ScriptException that lists the
            // available arguments.
            return this.GetArgument<T>(argumentName, name => throw new ScriptException($"An argument with the name {name} could not be found. {Environment.NewLine}{this.GetAvailableArguments()}"));
        }

        /// <inheritdoc />
        public T GetArgument<T>(string argumentName, T defaultValue)
        {
            // The default is returned as is, without conversion.
            return this.GetArgument(argumentName, name => defaultValue);
        }

        /// <inheritdoc />
        public T GetArgument<T>(string argumentName, Func<string, T> defaultValue)
        {
            if (defaultValue == null)
            {
                throw new ArgumentNullException(nameof(defaultValue));
            }

            // Argument lookup follows the comparer of the dictionary that was passed in.
            if (this.scriptArguments.TryGetValue(argumentName, out var stringValue))
            {
                // A found value is always converted; a failed conversion throws even if a default
                // was given.
                return ConvertValue<T>(argumentName, stringValue);
            }

            return defaultValue(argumentName);
        }

        private static T ConvertValue<T>(string name, string value)
        {
            try
            {
                // Uses the invariant culture, so "1.5" parses as one and a half whatever the
                // user's culture.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new ScriptException($"The value '{value}' of the argument '{name}' could not be conveted into the expected type '{typeof(T).FullName}'.", ex);
            }
        }

        private string GetAvailableArguments()
        {
            if (this.scriptArguments.Count == 0)
            {
                // Returned alone so the error message does not show an empty list.
                return $"There are no arguments that were passed to the script runner";
            }

            var sb = new StringBuilder("The following arguments are available:");
            sb.AppendLine();
            sb.AppendLine();

            foreach (var entry in this.scriptArguments)
            {
                // Entries are appended without line breaks between them, so they appear on one
                // line.
                sb.AppendFormat(" - {0}={1}", entry.Key, entry.Value);
            }

            sb.AppendLine();
            return sb.ToString();
        }
    }
}
