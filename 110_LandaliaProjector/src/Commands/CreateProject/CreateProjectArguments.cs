/*
 * Command-line input for project generation. Only Input is required. ProjectPath, ExportDirectory
 * and ExportFilter are optional values, while OverwriteExisting and WaitForKey are bool switches.
 * The projector receives them all through CreateProject and decides how they are used.
 */
namespace Landalia.Projector.Commands.CreateProject
{
    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    public class CreateProjectArguments
    {
        [Argument("Input", "i", Required = true)]
        [HelpText("Creates a project from the given cell description input.")]
        public string Input { get; set; }

        [Argument("ProjectPath", "p", Required = false)]
        [HelpText("The full path to the project that should be generated. If this parameter is not specified , the project is written to the projects directory of the application.")]
        public string ProjectPath { get; set; }

        [Option("OverwriteExisting", "x", Required = false)]
        [HelpText("If this option is specified the file specified in the output parameter is ovwerwitten when it already exists.")]
        public bool OverwriteExisting { get; set; }

        [Argument("ExportDirectory", "ed", Required = false)]
        [HelpText("The full path to the directory the project files should be exported to")]
        public string ExportDirectory { get; set; }

        [Argument("ExportFilter", "f", Required = false)]
        [HelpText("The filter of the files that should be exported")]
        public ExportFilters ExportFilter { get; set; }

        [Option("WaitForKey", "wfk")]
        [HelpText("Waits before exiting the application for a key press.")]
        public bool WaitForKey { get; set; }
    }
}
