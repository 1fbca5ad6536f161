using System;
using System.Windows.Forms;

namespace BelneVel.SignalConnection.ImportExportWizards
{
    /// <summary>
    /// Wizard page that reports changes in its validity. The base page is always valid.
    /// </summary>
    public class VerifiableUserControl : UserControl
    {
        /// <summary>
        /// Raised when the page's validity may have changed.
        /// </summary>
        public event EventHandler ValidityChanged;

        /// <summary>
        /// Whether the wizard runs its work when it leaves this page.
        /// </summary>
        public bool IsLastPageBeforeExecution { get; set; }

        /// <summary>
        /// Whether the wizard may leave the page.
        /// </summary>
        public virtual bool IsPageValid()
        {
            return true;
        }

        /// <summary>
        /// Raises <see cref="ValidityChanged"/>.
        /// </summary>
        protected virtual void FireValidityChanged()
        {
            this.ValidityChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
