/*
 * Defines the tool's name constant and the command-line model. Each property is bound to a long
 * name and a short alias through an Argument or Option attribute, and carries the help text shown
 * for it. Argument properties take a value (string or int), while Option properties here are all
 * boolean switches. The filled object is passed to Extractor.ExtractProject and
 * ConnectNetworkShare.Connect, which read the paths and flags from it.
 */
using BelneVel.CoreUtil.CommandLineArguments;

namespace BelneVel.ProjectExtractor.Contracts
{
    public class Constants
    {
        public const string ProjectExtractor = "ProjectExtractor";
    }

    public class ProjectExtractorArguments
    {
        /// <summary>
        /// Public constant so the name bound below can be reused outside the attribute; the
        /// MissingSourceProjectArgument description names the same 'sourceProject' key.
        /// </summary>
        public const string SourceProjectArgument = "sourceProject";

        [Argument(SourceProjectArgument, "S")]
        [HelpText("", "Path to project to extract.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string SourceProjectPath { get; set; }

        /// <summary>
        /// When this is empty, Extractor falls back to the folder that holds the source project,
        /// and ConnectNetworkShare does not try to connect a target share.
        /// </summary>
        [Argument("targetDir", "T")]
        [HelpText("", "Path to file extraction target directory.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string TargetDirectory { get; set; }

        [Argument("logDir", "L")]
        [HelpText("", "Path to log file. If no path is given the log will be in the executionfolder.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string LogDirectory { get; set; }

        /// <summary>
        /// Username and Password from the command line are used only when both are non-empty;
        /// otherwise ConnectNetworkShare falls back to the stored credentials.
        /// </summary>
        [Argument("username", "U")]
        [HelpText("", "The username to access network shares.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string Username { get; set; }

        [Argument("password", "PW")]
        [HelpText("", "The password for the username to access network shares.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string Password { get; set; }

        [Argument("userCredentialsPath", "UC")]
        [HelpText("", "Path to user credentials file, only needed if user credentials " +
            "should not be stored in the default config file.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string UserCredentialsPath { get; set; }

        [Option("storeUserCredentials", "SC")]
        [HelpText("", "Prompt and store username and (encrypted) password to access network shares. Works with [userCredentialsPath] to provide a custom path")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool StoreUserCredentials { get; set; }

        /// <summary>
        /// When false, Extractor appends a folder named after the project file without its
        /// extension; for example, target C:\out and project Line1.wvs give C:\out\Line1.
        /// </summary>
        [Option("noProjectDirectory", "P")]
        [HelpText("", "Does not create a sub directory for the extracted project.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool DoNotCreateProjectDirectory { get; set; }

        /// <summary>
        /// This is read only while the project subfolder is being created, so it has no effect when
        /// DoNotCreateProjectDirectory is true.
        /// </summary>
        [Option("clearExistingSubdirectory", "D")]
        [HelpText("", "Clears existing directories. Only works if -noProjectDirectory argument is NOT set.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool ClearExistingDirectory { get; set; }

        /// <summary>
        /// Extractor creates per-controller folders when this is set or when the project has more
        /// than one device controller, so the flag only changes the result for single-controller
        /// projects.
        /// </summary>
        [Option("createControllerSubdirectory", "C")]
        [HelpText("", "Creates a subdirectory for the controller. Default for projects with multiple controllers.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool CreateControllerDirectory { get; set; }

        [Argument("logMaxFileSize", "M")]
        [HelpText("", "Maximum log file size in (MB). Default is 10MB.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public int LogMaxFileSize { get; set; }

        [Option("help", "?")]
        [HelpText("", "Shows this help.")]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool Help { get; set; }
    }
}
