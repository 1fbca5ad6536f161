using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace BelneVel.ParallelBackup.Implementation
{
    /// <summary>
    /// A class making sure there is only of application instance running at the same time
    /// </summary>
    public static class SingletonApp
    {
        #region Constants, Fields

        /// <summary>
        /// Held for the whole process lifetime so the named mutex stays owned; letting it be
        /// collected could free the name for a second instance.
        /// </summary>
        private static Mutex m_Mutex;

        #endregion Constants, Fields

        #region Properties

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public static string ApplicationName { get; private set; }

        #endregion Properties

        /// <summary>
        /// Determines whether the instance is the first instance. If it is then a mutex will be created
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is the first instance; otherwise, <c>false</c>.
        /// </returns>
        public static Boolean IsFirstInstance()
        {
            // Set the application name
            ApplicationName = Assembly.GetEntryAssembly().FullName;

            // Create the Mutex
            m_Mutex = new Mutex(false, ApplicationName);

            // A zero timeout makes this a non-blocking probe: a second instance gets false at once
            // instead of waiting for the first to exit.
            try
            {
                // Only wait once to prevent multi-thread issues
                return m_Mutex.WaitOne(TimeSpan.Zero, false);
            }
            catch (AbandonedMutexException)
            {
                // The previous owner exited without releasing, so ownership passes to this thread
                // and this instance counts as the first one.
                Trace.TraceWarning("Mutex abandoned! The calling thread now owns the mutex.");
                return true;
            }
        }

        /// <summary>
        /// Terminates the current instance, releasing and closing the mutex.
        /// </summary>
        public static void Terminate()
        {
            // Release must come before Close; closing first would leave a later release call on a
            // disposed handle.
            try
            {
                m_Mutex.ReleaseMutex();
                m_Mutex.Close();
            }
            catch (ApplicationException)
            {
                // Reached when IsFirstInstance returned false, because only the owning thread may
                // release the mutex.
                Trace.TraceWarning("Cannot release mutex! The calling thread does not own the mutex.");
            }
        }
    }
}
