/*
 * Declares the two switches of the register command. -all selects the machine-wide environment
 * instead of the current user's, and -del removes the registration instead of adding it.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Register
{
    public class RegisterArguments
    {
        #region Public Properties

        [HelpText(
            "wvsr.exe -register -all: Registers the location of the script runner in the PATH variable for all users.")]
        [Option("AllUsers", "all")]
        public bool AllUsers { get; set; }

        [HelpText("wvsr.exe -register -del: Unregisters the location of the script runner from the PATH variable.")]
        [Option("Remove", "del")]
        public bool Remove { get; set; }

        #endregion
    }
}
