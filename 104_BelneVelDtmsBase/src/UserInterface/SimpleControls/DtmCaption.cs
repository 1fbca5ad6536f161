/*
 * Draws a bold section heading as a user control. The constructor sizes the control to fit one
 * line of its font plus padding. OnPaint then draws a border, a vertical gradient fill and the
 * text at the padded position. The caption is never modified and is always valid. Its text comes
 * from the owner's localized string, looked up by the control's Name, so DtmName sets the lookup
 * key and UpdateLocalizedStrings applies it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <summary>
    /// DTM caption
    /// </summary>
    [System.CLSCompliant(false)]
    [ToolboxItem(false)]
    public class DtmCaption : UserControl, IDtmCaption
    {
        private ContentAlignment textAlign = ContentAlignment.MiddleLeft;

        /// <summary>
        /// Text alignment
        /// </summary>
        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                // An unchanged alignment returns early, which avoids a needless repaint.
                if (textAlign == value)
                    return;

                textAlign = value;
                Invalidate();
            }
        }

        #region Widget related functionality

        /// <summary>
        /// Provides some intialization functionality of DtmCaption
        /// </summary>
        public DtmCaption()
        {
            Font = new Font(Font, FontStyle.Bold);
            Padding = new Padding(32, 4, 12, 2);
            // The height is one font line plus 4, plus 4 of top padding and 2 of bottom padding. A
            // font height of 13, for example, gives 13 + 4 + 4 + 2 = 23.
            Height = Font.Height + 4 + Padding.Top + Padding.Bottom;
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The right and bottom edges sit at Width - 1 and Height - 1 so the whole outline
            // stays inside the control.
            using (Pen pen = new Pen(SystemColors.WindowText))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);

            // At an angle of 90 degrees the gradient runs from ControlLightLight at the top to
            // Control at the bottom. The fill is inset by one pixel so it does not paint over the
            // border.
            using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), SystemColors.ControlLightLight, SystemColors.Control, 90f))
                e.Graphics.FillRectangle(brush, 1, 1, Width - 3, Height - 3);

            using (Brush brush = new SolidBrush(SystemColors.ControlText))
                e.Graphics.DrawString(Text, Font, brush, Padding.Left + 1, Padding.Top + 1);
        }

        #endregion

        #region IDtmCaption Members

        // Not modifiable
        public bool Modified { get { return false; } }

        public event EventHandler OnModifiedChanged;

        public bool IsValid { get { return true; } }

        public event EventHandler OnIsValidChanged;

        #endregion

        #region IDtmControl Members

        public string DtmName
        {
            set { Name = value; }
        }

        /// <summary>
        /// The tooltip text is only stored here; no tooltip is created for the caption.
        /// </summary>
        public string DtmToolTip { get; set; }

        public string DtmUnit { get; set; }

        public void Apply()
        {
            // Do nothing, this control can't be modified
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            throw new NotSupportedException();
        }

        public event EventHandler OnChanged;

        public virtual void UpdateLocalizedStrings()
        {
            // Owner must be set before this is called, and Name serves as the resource key, so
            // DtmName should be assigned first.
            Text = Owner.GetLocalizedString(Name);
        }

        #endregion

        #region IOwnedByDtm Members

        public IDtmBase Owner { get; set; }

        #endregion

        #region IDtmControl Members

        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #endregion
    }
}
