/*
 * Routes unhandled exceptions from the app domain, WinForms threads, the WPF dispatcher and the
 * component framework into the message service as critical errors. Domain and thread handlers are
 * attached in the constructor, and the framework handler is attached once AnnounceApplicationCore
 * receives the core. Exceptions reported by the framework are logged and then rethrown.
 */
namespace LanviTix.WoVIntegration.Startup
{
    using System;
    using System.Threading;
    using BelneVel.AFApplicationCore;
    using TelveVo.Create3D;
    using WinformsApplication = System.Windows.Forms.Application;

#pragma warning disable KUK002 // Missing Service Log for Exception Cases
    internal class LanviTixExceptionHandling : IExceptionHandling
    {
        private readonly IMessageService messageService;

        public LanviTixExceptionHandling(IMessageService messageService)
        {
            this.messageService = messageService;
            // These subscriptions are never removed, so they stay active for the whole process.
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainUnhandledException;
            WinformsApplication.ThreadException += this.ApplicationThreadException;
        }

        public void AnnounceApplicationCore(ApplicationCore applicationCore)
        {
            applicationCore.ComponentFramework.UnexpectedException += this.OnUnexpectedException;
        }

        public void HandleDispatcherException(System.Windows.Threading.DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            this.Handle(eventArgs.Exception, null);
        }

        public ApplicationExitCode ExitCode { get; }

        public bool ShutDownRequested { get; set; }

        public bool InitCompleted { get; set; }

        private void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            this.Handle(e.Exception, null);
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            this.Handle(e.ExceptionObject as Exception, null);
        }

        private void Handle(Exception exception, string message)
        {
            // The text is chosen in this order: explicit message, exception message, fixed text. A
            // non-Exception ExceptionObject becomes null through the as cast and falls through to
            // the fixed text.
            this.messageService.AppendMessage(message ?? exception?.Message ?? "Native exception occurred", MessageLevel.CriticalError, true);
        }

        private void OnUnexpectedException(object sender, Syritia.Components.SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            // A report without an exception object is wrapped in a new exception built from its
            // message, so there is always something to log and throw.
            var exception = e.Exception ?? new Syritia.Components.GeneralSyritiaException(e.Message);
            this.Handle(exception, exception.Message);
            throw exception; // Throw exception to end application
        }
    }
#pragma warning restore KUK002
}
