using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Syritia.UIFramework;


namespace BelneVel.BrisaLio.Internal
{

    /// <summary>
    /// This class has the responsibility to activate the BrisaLio form after some activities changed the focus.
    /// The needed actions are:
    /// Solution explorer not activated
    ///    - deactivate of catalog view if activated by install
    ///    - activation of solution explorer
    /// </summary>
    internal static class FormActivator
    {

        //--------------------------------------------------------------------------------------------------------------------
        #region Fields       



        #region Private
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate",
            Justification = "For debugging only")]
        private static bool loggingActive = false;
        /// <summary>
        /// Text is appended only while loggingActive is true, and read back through GetLog.
        /// </summary>
        private static string log = string.Empty;

        // form checking
        private static Form form;

        // solution explorer can not be visible, when install option package runs,
        // so it is activated, if user clicks BrisaLio.
        private static IUIFramework2 uiFramework;
        /// <summary>
        /// Set when SaveInfo had to make the catalog view visible, so that RestoreInfo hides it
        /// again.
        /// </summary>
        private static bool hideOtherView;
        /// <summary>
        /// Set when the form was minimised while the solution view was the current control bar.
        /// </summary>
        private static bool restore;
        #endregion Private
        #endregion Fields
        // ------------------------------------ PROPERTIES--------------------------------

        #region Properties

        /// <summary>
        /// Gets a value indicating whether logging is active.
        /// </summary>
        public static bool LoggingActive
        {
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
                Justification="May be set for debugging")]
            get
            {
                return loggingActive;
            }

            set
            {
                loggingActive = value;
            }
        }

        private static bool Init
        {
            get
            {
                // A set form field means a form is subscribed. Only one form can be subscribed at
                // a time.
                return form != null;
            }
        }
        #endregion Properties
        //---------------------------------------------- METHODS ----------------------------------------------------

        /// <summary>
        /// Initializes the framework.
        /// </summary>
        /// <param name="framework">The framework.</param>
        public static void InitFramework(IUIFramework2 framework)
        {
            // The first framework passed in is kept, and later calls are ignored.
            if (uiFramework == null)
            {
                uiFramework = framework;
            }
        }

        /// <summary>
        /// Subscribes the specified form.
        /// </summary>
        /// <param name="f">The form to subscribe.</param>
        public static void Subscribe(Form f)
        {
            // A second Subscribe is ignored while a form is subscribed. Call Unsubscribe first to
            // switch to another form.
            if (Init)
            {
                return;
            }

            form = f;
            f.Deactivate += OnFormDeactivate;
            f.ClientSizeChanged += OnFormClientSizeChanged;
            f.Activated += OnFormActivated;
        }
        
        /// <summary>
        /// Unsubscribes from the current form.
        /// </summary>
        public static void Unsubscribe()
        {
            if (!Init)
            {
                return;
            }

            // Handlers are removed from the stored form before the field is cleared. After that,
            // Subscribe accepts a new form.
            form.Deactivate -= OnFormDeactivate;
            form.ClientSizeChanged -= OnFormClientSizeChanged;
            form.Activated -= OnFormActivated;
            form = null;
        }

       

        #region Private

        /// <summary>
        /// Called when the form activated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void OnFormActivated(object sender, EventArgs e)
        {
            SaveLog("activated " + form.WindowState);
        }

        /// <summary>
        /// Called when the form should redraw, check, if window is reduced.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void OnFormClientSizeChanged(object sender, EventArgs e)
        {
            SaveLog("ClientSizeChanged " + form.ClientSize.Width + " " + form.ClientSize.Height);

            // A zero client width or height is taken as minimised, so the current view state is
            // recorded. Any other size triggers a restore.
            if (form.ClientSize.Width == 0 || form.ClientSize.Height == 0)
            {
                SaveInfo();
                return;
            }

            RestoreInfo();
        }

        /// <summary>
        /// Called when the form is deactivated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void OnFormDeactivate(object sender, EventArgs e)
        {
            SaveLog("deactivated " + form.WindowState);
        }


        /// <summary>
        /// Restores the infromation.
        /// </summary>
        private static void RestoreInfo()
        {
            if (uiFramework == null)
            {
                return;
            }

            // Every non-zero resize calls this, but it only acts after a minimise. The flag is
            // cleared afterwards, so each minimise is restored once.
            if (restore)
            {
                if (hideOtherView)
                {
                    var catalogView = uiFramework.ControlBarFrameDictionary["CatalogView"];
                    if (catalogView != null)
                    {
                        catalogView.Visible = false;
                    }

                    hideOtherView = false;
                }

                var solutionView = uiFramework.ControlBarFrameDictionary["SolutionView"];
                if (solutionView != null)
                {
                    solutionView.Activate();
                }
            }

            restore = false;
        }

        /// <summary>
        /// Saves the information.
        /// </summary>
        private static void SaveInfo()
        {
            if (uiFramework == null)
            {
                return;
            }

            // State is saved only when the solution view is current. The catalog view is activated
            // now, and the solution view is activated again on restore.
            if (uiFramework.CurrentControlBar != null && uiFramework.CurrentControlBar.SystemName == "SolutionView")
            {
                // solution explorer view is visible
                // if not visible, show the catalog view
                var catalogView = uiFramework.ControlBarFrameDictionary["CatalogView"];

                if (catalogView != null)
                {
                    if (!catalogView.Visible)
                    {
                        // Records that the catalog view was hidden, so the restore can hide it
                        // again.
                        hideOtherView = true;
                        catalogView.Visible = true;
                    }

                    catalogView.Activate();
                }

                restore = true;
            }
        }

        /// <summary>
        /// Saves the log.
        /// </summary>
        /// <param name="logData">The log data.</param>
        private static void SaveLog(string logData)
        {
            if (loggingActive)
            {
                // DateTime.Now is formatted with the current culture.
                log += DateTime.Now + " " + logData + " \r\n";
            }
        }

        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <returns>
        /// The current log string.
        /// </returns>
        // ReSharper disable UnusedMember.Local
// ReSharper disable UnusedParameter.Local
        private static string GetLog()
        {
            return log;
        }
        // ReSharper restore UnusedParameter.Local
        // ReSharper restore UnusedMember.Local
        #endregion Private
    }
}
