namespace BelneVel.AFApplicationCore.Contracts
{
    using System;
    using System.Windows;
    using Syritia.Components;

    /// <summary>
    /// Parsed startup arguments. ApplicationCoreArguments fills them from the command line through
    /// Argument attributes.
    /// </summary>
    public interface ICommandLineArguments
    {
        /// <summary>
        /// Provides a file or directory which defines the path from which local options are loaded.
        /// </summary>
        string Environment { get; }

        /// <summary>
        /// Controls the splash screen startup behavior.
        /// If set to <c>true</c> the splash screen is not shown otherwise
        /// it is shown.
        /// </summary>
        bool NoSplashScreen { get; }

        /// <summary>
        /// Provides the name of the option profile which should be used by the application.
        /// </summary>
        string OptionProfile { get; }

        /// <summary>
        /// Controls run mode of the application.
        /// If Setup is specified, then only installation of prerequisites is performed 
        /// </summary>
        bool Setup { get; }

        /// <summary>
        /// If it is specified, the application will wait for specified process to exit before startup sequence.
        /// </summary>
        int? WaitForProcessId { get; }

        /// <summary>
        /// Maps to the ShowReports switch. Its value comes from the command line when set.
        /// </summary>
        bool ShowReports { get; }
    }

    /// <summary>
    /// Application level operations for modal dialogs and for shutdown or restart.
    /// </summary>
    public interface ITheApplication
    {
        bool? ShowDialog(Window window);
        bool? ShowWpfDialog(Window window);
        /// <summary>
        /// openProject names a project to open after a restart. closeWithoutCheck skips the usual
        /// close checks.
        /// </summary>
        void CloseApplication(bool restart, bool closeWithoutCheck = false, string openProject = null);

        /// <summary>
        /// Like CloseApplication, but a restarted instance is not given the current option profile.
        /// </summary>
        void CloseApplicationWithoutProfiles(bool restart, bool closeWithoutCheck = false, string openProject = null);
    }
}
