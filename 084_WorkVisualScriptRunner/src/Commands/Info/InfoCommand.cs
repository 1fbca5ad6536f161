/*
 * Defines the switches of the info command and runs it by handing the parsed arguments to the
 * executor's PrintInfo inside the application core's Run call.
 */
using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

namespace WorkVisual.ScriptRunner.Commands.Info
{
    public class InfoArguments
    {
        [Option(nameof(Detailed), "all")]
        [HelpText("Displays a more detailed version information.")]
        public bool Detailed { get; set; }

        [Option("WaitForKey", "wfk")]
        public bool WaitForKey { get; set; }
    }

    public class InfoCommand : ICommand<InfoArguments>
    {
        private ScriptRunnerApplicationCore applicationCore;
        public InfoArguments Arguments { get; set; }
        /// <summary>
        /// The core is built on the first read and stored in applicationCore, so later reads,
        /// including the one in Execute, reuse that same instance.
        /// </summary>
        public ScriptRunnerApplicationCore ApplicationCore { get { return applicationCore ?? (applicationCore = new ScriptRunnerApplicationCore()); } }

        public void Execute()
        {
            UnhandledArguments.EnsureEmpty();
            ApplicationCore.Run(executor => executor.PrintInfo(Arguments));
        }
    }
}
