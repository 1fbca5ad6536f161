namespace BelneVel.CoreUtil.CommandLineArguments
{
    /// <summary>
    /// The arguments every application of the framework understands.
    /// </summary>
    public interface ICommandLineArguments
    {
        string Environment { get; }

        bool NoSplashScreen { get; }

        string OptionProfile { get; }

        bool Setup { get; }

        bool ShowReports { get; }

        int? WaitForProcessId { get; }
    }
}
