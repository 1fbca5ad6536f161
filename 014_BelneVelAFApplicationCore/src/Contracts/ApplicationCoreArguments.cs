namespace BelneVel.AFApplicationCore.Contracts
{
    using BelneVel.CoreUtil.CommandLineArguments;
#if !SIL_BUILD
#pragma warning disable 1591
#endif
    public class ApplicationCoreArguments : ICommandLineArguments
    {
        [Argument("ENV", new string[] { })]
        public string Environment { get; set; }
        /// <summary>
        /// Controls display of a splash screen 
        /// </summary>
        [Argument("NoSplashScreen", new string[] { })]
        public bool NoSplashScreen { get; set; }
        [Argument("OptionProfile", new[] { "OP" })]
        public string OptionProfile { get; set; }
        /// <summary>
        /// Controls run mode of the application. If Setup is specified, then only installation of prerequisites is performed
        /// </summary>
        [Argument("Setup", new string[] { })]
        public bool Setup { get; set; }
        [Argument("ShowReports", new string[] { })]
        public bool ShowReports { get; set; }
        /// <summary>
        /// If it is specified, the application will wait for specified process to exit before startup sequence.
        /// </summary>
        [Argument("WaitFor", new string[] { })]
        public int? WaitForProcessId { get; set; }
    }
}
