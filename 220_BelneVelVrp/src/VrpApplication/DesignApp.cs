using System.Threading;
using System.Windows;

namespace BelneVel.Vrp.VrpApplication
{
    /// <summary>
    /// Defines the application object for debug situations such as DesignView elements.
    /// </summary>
    public class DesignApp : Application
    {
        #region Application Startup

        /// <summary>
        /// Raises the <see cref="Application.Startup"/> event within the currently running application.
        /// </summary>
        /// <param name="e">Event arguments describing the event being raised.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // always US English culture since VRP cannot guarantee a specific language support.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            // The culture is set before base.OnStartup so that Startup handlers already see en-US.
            // Only the current thread's CurrentCulture changes, not CurrentUICulture.
            base.OnStartup(e);
        }

        #endregion
    }
}
