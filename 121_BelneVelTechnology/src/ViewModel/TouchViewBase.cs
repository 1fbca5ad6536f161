using BelneVel.Common.ApplicationServices.Popups;
using System;

namespace BelneVel.Technology.ViewModel
{
    /// <summary>
    /// This class is a specialised subclass of the BelneVel.Technology.ViewModel.CommandAttachedView class.
    /// It enables popups by default.
    /// </summary>
    public class TouchViewBase : CommandAttachedView
    {
        /// <summary>
        /// Set by the constructors. When true, the adapter is created automatically on connect.
        /// </summary>
        private bool alwaysEnablePopups = false;
        private PopupAdapter adapter;

        /// <summary>
        /// Constructor with special control of the Popup adapter.
        /// </summary>
        /// <param name="alwaysEnablePopups">
        /// If true the Popups are enabled know, if nor you have to enable them later (e.g. wards Connected event).
        /// </param>
        protected TouchViewBase(bool alwaysEnablePopups)
        {
            this.alwaysEnablePopups = alwaysEnablePopups;
        }

        /// <summary>
        /// The base constructor.
        /// </summary>
        public TouchViewBase()
        {
            alwaysEnablePopups = true;
        }

        /// <summary>
        /// If your control has already been connected to the system (view manager) you can enable on demande using this function.
        /// </summary>
        protected void EnablePopups()
        {
            // Calling this again keeps the existing adapter. An override of CreatePopupAdapter
            // that returns null makes this throw.
            if (adapter == null)
            {
                adapter = CreatePopupAdapter();
                if (adapter == null)
                {
                    throw new InvalidOperationException("No PopupAdapter created");
                }
            }
        }

        /// <summary>
        /// Terminates the popup adapter (calls it internally from OnDisconnecting).
        /// </summary>
        protected void DisablePopups()
        {
            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }
        }

        /// <summary>
        /// Creates a PopupAdapter suitable for this view. Override this when the view
        /// has special requirements.
        /// </summary>
        /// <returns>The default implementation returns a new instance of BelneVel.Common.ApplicationServices.Popups.TouchableDevicePopupAdapter.</returns>
        protected virtual PopupAdapter CreatePopupAdapter()
        {
            return new TouchableDevicePopupAdapter(this, ServiceProvider);
        }

        /// <summary>
        /// Null until popups are enabled, and null again after the view disconnects.
        /// </summary>
        protected PopupAdapter PopupAdapter
        {
            get
            {
                return adapter;
            }
        }

        /// <summary>
        /// Null whenever popups are not enabled, so callers must check for null.
        /// </summary>
        protected IPopupManager PopupManager
        {
            get
            {
                if (adapter == null)
                {
                    return null;
                }
                return adapter.PopupManager;
            }
        }

        /// <summary>
        /// The adapter is created after base connection, so ServiceProvider is available to the
        /// default adapter.
        /// </summary>
        protected override void OnConnected(string viewSystemName, object connectionArgument)
        {
            base.OnConnected(viewSystemName, connectionArgument);
            if (alwaysEnablePopups)
            {
                EnablePopups();
            }
        }

        /// <summary>
        /// The adapter is disposed before base disconnect, while the view is still connected.
        /// </summary>
        protected override void OnDisconnecting()
        {
            // Clean up
            DisablePopups();

            base.OnDisconnecting();
        }
    }
}
