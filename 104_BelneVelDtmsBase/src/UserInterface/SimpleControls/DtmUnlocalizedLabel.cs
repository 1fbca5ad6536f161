/*
 * Label control that maps IDtmControl.Visible and IDtmLabel.Enabled onto the control's own Visible
 * and Enabled through explicit interface implementations. It also overrides DtmToolTip so that
 * setting the text passes it to SetToolTip.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <exclude />
    /// <summary>
    ///     Providing an unlocalized label.
    /// </summary>
    [CLSCompliant(false)]
    [ToolboxItem(false)]
    public class DtmUnlocalizedLabel : DtmLabel, IDtmUnlocalizedLabel
    {
        #region Constructors

        /// <exclude />
        public DtmUnlocalizedLabel()
        {
        }

        #endregion

        #region IDtmControl members

        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #endregion

        #region IDtmLabel members

        bool IDtmLabel.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        #endregion

        /// <summary>
        /// Only the setter is overridden here; the assigned text goes straight to SetToolTip.
        /// </summary>
        public override string DtmToolTip
        {
            set { SetToolTip(value); }
        }
    }
}
