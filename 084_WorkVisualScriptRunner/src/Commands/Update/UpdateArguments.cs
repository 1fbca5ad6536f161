/*
 * Declares the update command's arguments: the directory whose scripts are updated at index 0, an
 * option profile at index 1, and a wait-for-key switch. UpdateHelp supplies the help header and
 * footer.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Update
{
    [HelpTextProvider(typeof(UpdateHelp))]
    public class UpdateArguments
    {
        #region Public Properties

        /// <summary>
        /// nameof gives the argument the name Directory. UpdateCommand treats a blank value or "."
        /// as the current directory.
        /// </summary>
        [Argument(nameof(Directory), "dir", Index = 0)]
        [HelpText(
            "The full path of the directory to update the referenced extension. If not specified, the current directory is used.",
            Priority = 800)]
        public string Directory { get; set; }

        #endregion

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }

        [Argument("OptionProfile", "profile", "op", Index = 1)]
        [HelpText("Specifies the option profile that should be loaded by the script runner to perform the update.")]
        public string OptionProfile { get; set; }

    }
}
