using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Sets the texts of WinForms elements from the DTM's resources; the element's Name is the
    /// resource key. Without an owner or key nothing changes.
    /// </summary>
    [System.CLSCompliant(false)]
    public static class LocalizationExtensions
    {
        public static void UpdateLocalizedCaption(this Control control, IDtmBase owner)
        {
            if (owner != null && !string.IsNullOrEmpty(control.Name))
                control.Text = owner.GetLocalizedString(control.Name);
        }

        /// <summary>
        /// The tooltip's Tag holds the control it belongs to and the resource key of its text.
        /// </summary>
        public static void UpdateLocalizedCaption(this ToolTip toolTip, IDtmBase owner)
        {
            if (owner != null && toolTip.Tag is KeyValuePair<Control, string> entry && entry.Key != null)
                toolTip.SetToolTip(entry.Key, owner.GetLocalizedString(entry.Value));
        }

        public static void UpdateLocalizedCaption(this DataGridViewColumn column, IDtmBase owner)
        {
            if (owner != null && !string.IsNullOrEmpty(column.Name))
                column.HeaderText = owner.GetLocalizedString(column.Name);
        }
    }
}
