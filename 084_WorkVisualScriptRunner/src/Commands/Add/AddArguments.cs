/*
 * Declares the add command's arguments. The console toolkit fills them by name, by alias or, for
 * Name and FileName, by position as the first and second values. AddCommand then passes the filled
 * object to the executor's AddExtensions. The Priority values order the entries in help, and
 * AddHelp supplies the header and footer.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Add
{
    [HelpTextProvider(typeof(AddHelp))]
    public class AddArguments
    {
        /// <summary>
        /// Stays null when it is not given, and AddCommand then puts the current directory here.
        /// </summary>
        [Argument("Directory", "dir")]
        [HelpText("The full path of the directory to add an extension. If not specified, the current directory is used.", Priority = 800)]
        public string Directory { get; set; }

        [Argument("Name", "n", Index = 0)]
        [HelpText("The name of the component to add. Use -show to get all available names that can be used.", Priority = 1000)]
        public string ExtensionName { get; set; }

        [Argument("FileName", "file", Index = 1)]
        [HelpText("The name of the file the add command should be executed on. Only required when there is more that one script file in the directory.", Priority = 700)]
        public string FileName { get; set; }

        [Option("Show", "s")]
        [HelpText("If this option is specified the available extension names will be displayed in the console.", Priority = 900)]
        public bool Show { get; set; }

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }
    }
}
