/*
 * Declares the two command-line arguments of the interactive mode: a positional working directory
 * and a named option profile.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Interactive
{
    /// <summary>
    /// Command-line options for the interactive mode (read, evaluate, print loop).
    /// </summary>
    public class InteractiveArguments
    {
        /// <summary>
        /// Only this argument sets TrimQuotation and takes a position (Index 0).
        /// </summary>
        [Argument("ScriptWorkingDirectory", "swd", Index = 0, TrimQuotation = true)]
        [HelpText("The path to the working directory the submissions should get. By default the current working directory will be used.", Priority = 1000)]
        public string ScriptWorkingDirectory { get; set; }

        /// <summary>
        /// OptionProfile has no Index, so it is given by name, through OptionProfile, profile or
        /// op.
        /// </summary>
        [HelpText("Specifies the option profile that should be loaded by the script runner. If not specified the default profile will be loaded.", Priority = 900)]
        [Argument("OptionProfile", "profile", "op")]
        public string OptionProfile { get; set; }
    }
}
