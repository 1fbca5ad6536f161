namespace BelneVel.AFApplicationCore
{
    using System.Windows.Threading;
    /// <summary>
    /// Contract for the unhandled exception machinery. The core announces itself here, and the
    /// shutdown and init state is kept here for the dispatcher handler.
    /// </summary>
    public interface IExceptionHandling
    {
        /// <summary>
        /// The code the process exits with once an unhandled exception has been handled.
        /// </summary>
        ApplicationExitCode ExitCode { get; }

        /// <summary>
        /// Settable, so the handler and the core can each mark that a shutdown is under way.
        /// </summary>
        bool ShutDownRequested { get; set; }
        
        /// <summary>
        /// Constructs application core in AnnounceApplicationCore callback method and sets application InitCompleted flag in it.
        /// </summary>
        bool InitCompleted { get; set; }
        /// <summary>
        /// Retrieve this instance of AF application core to use in other parts of unhandled exception handling machinery
        /// </summary>
        /// <param name="applicationCore">This instance of AF application core</param>
        void AnnounceApplicationCore(ApplicationCore applicationCore);
        /// <summary>
        /// Here put any needed steps to perform before showing unhandled exception dialog
        /// </summary>
        /// <param name="eventArgs">Application dispatcher exception event arguments of it</param>
        /// <remarks>This method is used as the unhandled application dispatcher exception event handler. 
        /// Ensure that it is triggered at least once.</remarks>
        void HandleDispatcherException(DispatcherUnhandledExceptionEventArgs eventArgs);
    }
}
