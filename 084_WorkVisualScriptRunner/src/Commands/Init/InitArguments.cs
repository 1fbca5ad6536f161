/*
 * Declares the command-line input for initializing a directory from a template: two positional
 * values (directory and template), one named value (file name) and six boolean switches. Each
 * property is bound by attribute to a long name and a short alias.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Init
{
    /// <summary>
    /// Options for initializing a scripting directory from a template.
    /// </summary>
    public class InitArguments
    {
        /// <summary>
        /// If this is omitted, InitCommand falls back to the current working directory.
        /// </summary>
        [Argument("Directory", "dir", Index = 0)]
        [HelpText("The full path of the directory to initialize. If not specified, the current directory is initialized.", Priority = 1000)]
        public string Directory { get; set; }

        /// <summary>
        /// An unknown or missing name takes the default template.
        /// </summary>
        [Argument("Template", "t", Index = 1)]
        [HelpText("The name of the template the directory is initialized with. Use -show to get all available templates.", Priority = 900)]
        public string Template { get; set; }

        /// <summary>
        /// Unlike Directory and Template, this argument has no Index, so it takes no position.
        /// </summary>
        [Argument("FileName", "file")]
        [HelpText("The name of the script file the template creates. If not specified, the template's file names are used.", Priority = 700)]
        public string FileName { get; set; }

        /// <summary>
        /// The switches from here on are declared with Option rather than Argument and are all
        /// typed bool.
        /// </summary>
        [Option("Show", "s")]
        [HelpText("If this option is specified the available templates will be displayed in the console.", Priority = 800)]
        public bool Show { get; set; }

        [HelpText("If the option is set, the command will try to open the directory with Visual Studio code.", Priority = 400)]
        [Option("Code", "c")]
        public bool Code { get; set; }

        [Option("IncludeDocumentation", "doc")]
        [HelpText("When this option is specified, the documentation files are added to the directory too.", Priority = 300)]
        public bool IncludeDocumentation { get; set; }

        /// <summary>
        /// Override is reached through the alias o.
        /// </summary>
        [Option("Override", "o")]
        [HelpText("When this option is specified, existing files will be overwritten", Priority = 50)]
        public bool Override { get; set; }

        /// <summary>
        /// WaitForKey is the only member here without a HelpText attribute.
        /// </summary>
        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }
    }
}
