/*
 * Routes unexpected exceptions to the debug log: those escaping any thread of the AppDomain and,
 * once AnnounceComponentFramework is called, those reported by the component framework.
 * Construction hooks the AppDomain handler and forces the configuration to load, and the
 * caller-set InitCompleted flag decides whether a user.config error from the framework is
 * rethrown.
 */
using System;
using System.Configuration;

using Syritia.Components;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.BackupManagerService.ErrorHandling {
    public class UnexpectedExceptionHandling {
        public UnexpectedExceptionHandling() {
            // handle uncaught exception (Exception from another Thread)
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            // to check for config exception
            ConfigurationManager.GetSection("DoesNotExist");
        }

        public bool InitCompleted { get; set; }
        public bool ShutDownRequested { get; set; }


        public static bool IsUserConfigException(Exception ex) {
            var configEx = ex as ConfigurationErrorsException;
            return configEx != null && configEx.Filename != null && configEx.Filename.ToLowerInvariant().Contains("user.config");
        }

        public void AnnounceComponentFramework(SyritiaComponentFramework theComponentFramework) {
            if (null == theComponentFramework) {
                throw new ArgumentNullException("theComponentFramework");
            }

            componentFramework = theComponentFramework;
            // Each call adds another subscription, so announcing the same framework twice logs
            // each of its exceptions twice.
            componentFramework.UnexpectedException += OnComponentFrameworkUnexpectedException;
        }

        internal static void TraceException(Exception exception, string context) {
            if (null != exception) {
                DebugLogger.WriteError(exception, context);
            } else {
                // With no Exception object, as when the unhandled object is not an Exception, only
                // the context text is logged.
                DebugLogger.WriteInfo("Debug", context + " no exception information", 0);
            }
        }

        private void OnComponentFrameworkUnexpectedException(object sender, SyritiaComponentFramework.UnexpectedExceptionEventArgs e) {
            TraceException(e.Exception, "Unexpected Framework Exception:");

            // Config-Error while init ==> Traecing not possible
            if (!InitCompleted && IsUserConfigException(e.Exception)) {
                throw e.Exception;
            }
        }

        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e) {
            TraceException(e.ExceptionObject as Exception, "Unhandled CurrentDomain Exception:");
        }


        private SyritiaComponentFramework componentFramework;
    }
}
