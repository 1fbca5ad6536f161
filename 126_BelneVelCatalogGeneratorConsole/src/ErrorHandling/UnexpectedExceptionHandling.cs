using System;
using System.Configuration;
using BelneVel.CoreUtil.Logging;
using Syritia.Components;

namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    /// <summary>
    /// Handle unexpected exceptions (trap, catch, trace).
    /// </summary>
    public class UnexpectedExceptionHandling
    {
        private SyritiaComponentFramework componentFramework;

        #region Construction

        /// <summary>
        /// Initializes a <see cref="UnexpectedExceptionHandling"/> instance.
        /// </summary>
        public UnexpectedExceptionHandling()
        {
            // Trap UnhandledException
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            // Force configuration file loading
            ConfigurationManager.GetSection("DoesNotExist");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this the init completed.
        /// </summary>
        public bool InitCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this shut down is requested.
        /// </summary>
        public bool ShutDownRequested { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Announce component framework.
        /// </summary>
        /// <param name="theComponentFramework">The component framework.</param>
        /// <exception cref="ArgumentNullException">thrown if parameter theComponentFramework is null</exception>
        public void AnnounceComponentFramework(SyritiaComponentFramework theComponentFramework)
        {
            if (theComponentFramework == null)
            {
                throw new ArgumentNullException("theComponentFramework");
            }

            componentFramework = theComponentFramework;
            // Each call adds another handler without removing the previous one, so announcing
            // twice traces every framework exception twice.
            componentFramework.UnexpectedException += OnComponentFrameworkUnexpectedException;
        }

        /// <summary>
        /// Detect if configuration exception related to the user.config file.
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <returns>
        /// True if this is a user.config exception, otherwise false.
        /// </returns>
        internal static bool IsUserConfigException(Exception ex)
        {
            var configExc = ex as ConfigurationErrorsException;
            // The file name comparison is case insensitive and matches any path containing
            // "user.config".
            return configExc != null && configExc.Filename != null && configExc.Filename.ToLowerInvariant().Contains("user.config");
        }

        /// <summary>
        /// Traces the exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="context">The context.</param>
        internal static void TraceException(Exception exception, string context)
        {
            if (exception != null)
            {
                DebugLogger.WriteError(exception, context);
            }
            else
            {
                DebugLogger.WriteInfo("Debug", context + " no exception information", 0);
            }
        }
        #endregion

        private void OnComponentFrameworkUnexpectedException(object sender, SyritiaComponentFramework.UnexpectedExceptionEventArgs e)
        {
            TraceException(e.Exception, "Unexpected Framework Exception:");

            // Configuration errors during the startup process are fatal. Terminate immediately.
            if (!InitCompleted && IsUserConfigException(e.Exception))
            {
                // Rethrowing with throw e resets the stack trace; the original trace has already
                // been logged just above.
                throw e.Exception;
            }
        }

        /// <summary>
        /// This handler only logs; it cannot prevent the process from terminating.
        /// </summary>
        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be a non-Exception object, in which case the cast yields null
            // and only a context line is logged.
            TraceException(e.ExceptionObject as Exception, "Unhandled CurrentDomain Exception:");
        }
    }
}
