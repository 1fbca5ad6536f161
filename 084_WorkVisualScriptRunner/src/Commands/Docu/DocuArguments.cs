/*
 * Declares the docu command's arguments: a directory at index 0, plus switches that open the
 * result in Visual Studio Code, overwrite existing files, also produce API documentation, or wait
 * for a key.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Docu
{
    public class DocuArguments
    {
        /// <summary>
        /// Null when omitted; DocuCommand then uses the current directory, and the same value is
        /// later passed to the editor.
        /// </summary>
        [Argument("Directory", "dir", Index = 0)]
        [HelpText("The full path of the directory to initialize. If not specified, the current directory is initialized.", Priority = 1000)]
        public string Directory { get; set; }

        [HelpText("If the option is set, the command will try to open the directory with Visual Studio code.", Priority = 400)]
        [Option("Code", "c")]
        public bool Code { get; set; }

        [Option("Override", "o")]
        [HelpText("When this option is specified, existing files will be overwritten", Priority = 50)]
        public bool Override { get; set; }

        [Option("ApiDocumentation", "api")]
        [HelpText("When this option is specified, an api documentation wil also be generated", Priority = 50)]
        public bool ApiDocumentation { get; set; }

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }
    }
}
