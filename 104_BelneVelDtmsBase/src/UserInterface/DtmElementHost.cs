/*
 * Hosts a WPF control that implements IDtmControl inside a Windows Forms element host, so a
 * WinForms page can treat it like any other DTM control. The constructor makes the control the
 * hosted child and subscribes to its three change events, which the host re-raises; Dispose
 * removes those subscriptions. The DTM properties and methods are forwarded to the child by
 * casting it back, except Visible, which uses the host's own visibility.
 */
using System;
using System.Reflection;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface
{
    internal class DtmElementHost<Type> : System.Windows.Forms.Integration.ElementHost, IDtmControl, IOwnedByDtm where Type : class, IDtmControl
    {
        public DtmElementHost(Type control)
        {
            // The child is stored only as a WPF Control and every later member casts it back to
            // IDtmControl, so the hosted type must derive from System.Windows.Controls.Control as
            // well as implementing the interface.
            Child = control as System.Windows.Controls.Control;
            control.OnChanged += Child_OnChanged;
            control.OnModifiedChanged += Child_OnModifiedChanged;
            control.OnIsValidChanged += Child_OnIsValidChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // Child is read again here, so the handlers are only detached while a child that is an
            // IDtmControl is still hosted.
            var disposable = Child as IDtmControl;
            if (disposable != null)
            {
                disposable.OnChanged -= Child_OnChanged;
                disposable.OnModifiedChanged -= Child_OnModifiedChanged;
                disposable.OnIsValidChanged -= Child_OnIsValidChanged;
            }
            base.Dispose(disposing);
        }

        private void Child_OnChanged(object sender, System.EventArgs e)
        {
            // The child's own sender is passed on, not the host, so listeners see the inner
            // control as the source.
            if (OnChanged != null)
                OnChanged(sender, e);
        }

        private void Child_OnIsValidChanged(object sender, System.EventArgs e)
        {
            if (OnIsValidChanged != null)
                OnIsValidChanged(sender, e);
        }

        private void Child_OnModifiedChanged(object sender, System.EventArgs e)
        {
            if (OnModifiedChanged != null)
                OnModifiedChanged(sender, e);
        }

        #region IDtmControl Members

        public event EventHandler OnChanged;

        public event EventHandler OnIsValidChanged;

        public event EventHandler OnModifiedChanged;

        public bool Modified
        {
            get { return ((IDtmControl)Child).Modified; }
        }

        public bool IsValid
        {
            get { return ((IDtmControl)Child).IsValid; }
        }

        public void Apply()
        {
            ((IDtmControl)Child).Apply();
        }

        public void SetReference(object instance, System.Reflection.PropertyInfo property)
        {
            ((IDtmControl)Child).SetReference(instance, property);
        }

        #endregion

        #region IOwnedByDtm Members

        public void UpdateLocalizedStrings()
        {
            ((IDtmControl)Child).UpdateLocalizedStrings();
        }

        #endregion

        public string DtmName
        {
            set { ((IDtmControl)Child).DtmName = value; }
        }

        public string DtmToolTip
        {
            set { ((IDtmControl)Child).DtmToolTip = value; }
        }

        public string DtmUnit
        {
            set { ((IDtmControl)Child).DtmUnit = value; }
        }

        /// <summary>
        /// This is the WinForms visibility of the host, not of the WPF child, so it shows or hides
        /// the whole hosted area.
        /// </summary>
        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #region IOwnedByDtm Members

        /// <summary>
        /// The host keeps no owner of its own: the value goes to the child, and reading through
        /// IOwnedByDtm below returns the child's owner.
        /// </summary>
        public IDtmBase Owner
        {
            set { ((IDtmControl)Child).Owner = value; }
        }

        IDtmBase IOwnedByDtm.Owner
        {
            get { return ((IOwnedByDtm)Child).Owner; }
        }
        #endregion
    }
}
