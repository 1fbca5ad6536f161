/*
 * WinForms radio button bound to a bool property, drawn on a framed gradient panel with a state
 * icon for the modified state. SetReference reads the property, Value and user clicks toggle the
 * button, and Apply writes the check state back. When this button becomes checked, it unchecks
 * every other DtmRadioButton under the same parent. It also enables only the controls that belong
 * to its own group and disables those of the other groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    [ToolboxItem(false)]
    [System.CLSCompliant(false)]
    public class DtmRadioButton : UserControl, IDtmRadioButton
    {
        #region Construction

        public DtmRadioButton()
        {
            this.InitializeComponent();

            this.radioButton.CheckedChanged += this.RadioButtonCheckedChanged;

            this.OnModifiedChanged += this.DtmRadioButton_OnModifiedChanged;
            this.OnIsValidChanged += this.DtmRadioButton_OnIsValidChanged;
        }

        #endregion

        #region Events

        public event EventHandler OnChanged;
        public event EventHandler OnIsValidChanged;
        public event EventHandler OnModifiedChanged;

        #endregion

        #region Private fields

        private object instance;
        private PictureBox picture1;

        private PropertyInfo property;
        private RadioButton radioButton;
        private ToolTip toolTip;

        #endregion

        #region IXmpRadioButtonControl Members

        /// <summary>
        /// Computed by comparing the check state with OldValue. The setter raises nothing itself,
        /// so the callers raise OnModifiedChanged.
        /// </summary>
        public bool Modified { get; private set; }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Writes the current check state, makes it the new baseline and clears Modified. The event
        /// and the icon refresh follow only if the button was modified before.
        /// </summary>
        public void Apply()
        {
            if (this.property == null)
            {
                return;
            }

            bool oldModified = this.Modified;

            this.property.SetValue(this.instance, this.Value, null);

            this.OldValue = this.Value;

            this.Modified = false;

            if (oldModified && (this.OnModifiedChanged != null))
            {
                this.OnModifiedChanged(this, System.EventArgs.Empty);

                this.UpdateImage();
            }
        }

        /// <summary>
        /// Accepts only bool properties and throws ArgumentException otherwise. Setting Checked
        /// runs the checked-changed handler against the previous baseline, and a true value also
        /// unchecks the sibling radio buttons. OldValue and Modified are reset afterwards, so the
        /// field starts unmodified.
        /// </summary>
        public void SetReference(object instance, PropertyInfo property)
        {
            #region Check values

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            if (property.PropertyType != typeof(bool))
            {
                throw new ArgumentException();
            }

            #endregion

            this.instance = instance;
            this.property = property;

            var value = (bool)property.GetValue(instance, null);

            this.radioButton.Checked = value;

            this.OldValue = value;

            bool oldModified = this.Modified;

            this.Modified = false;

            if (oldModified && (this.OnModifiedChanged != null))
            {
                this.OnModifiedChanged(this, System.EventArgs.Empty);
            }

            this.UpdateImage();
        }

        public void UpdateLocalizedStrings()
        {
            this.radioButton.UpdateLocalizedCaption(this.Owner);
            this.toolTip.UpdateLocalizedCaption(this.Owner);
        }

        public string DtmName
        {
            // Sets only the radio button's Name; unlike the tooltip setter, it does not refresh
            // the localized strings.
            set
            {
                this.radioButton.Name = value;
            }
        }

        public string DtmToolTip
        {
            set
            {
                this.toolTip.Tag = new KeyValuePair<Control, string>(this.radioButton, value);

                this.UpdateLocalizedStrings();
            }
        }
        public string DtmUnit
        {
            get;set;
        }

        public IDtmBase Owner
        {
            get; set;
        }

        public bool Value
        {
            get
            {
                return this.radioButton.Checked;
            }
            // Ignores an unchanged value. Otherwise, checking the button fires the checked-changed
            // handler, and Modified is then computed again against OldValue.
            set
            {
                if (this.Value == value)
                {
                    return;
                }

                this.radioButton.Checked = value;

                this.Modified = value != this.OldValue;
            }
        }

        /// <summary>
        /// Check state last read by SetReference or written by Apply.
        /// </summary>
        private bool OldValue
        {
            get;
            set;
        }

        #endregion

        #region Public virtual functions

        /// <summary>
        /// Draws a one-pixel frame in WindowText, fills the inside with a vertical gradient (angle
        /// 90) from ControlLightLight to Control, and only then lets the base paint run.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(SystemColors.WindowText))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
            }

            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(0, 0, this.Width, this.Height),
                SystemColors.ControlLightLight,
                SystemColors.Control, 90))
            {
                e.Graphics.FillRectangle(brush, 1, 1, this.Width - 3, this.Height - 3);
            }

            base.OnPaint(e);
        }

        #endregion

        #region Event handling

        private void DtmRadioButton_OnIsValidChanged(object sender, System.EventArgs e)
        {
            this.UpdateImage();
        }

        private void DtmRadioButton_OnModifiedChanged(object sender, System.EventArgs e)
        {
            this.UpdateImage();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Height is the default control height plus the vertical padding. The button starts at the
        /// caption area's left edge, 4 pixels down, spans the rest of the control's width and is as
        /// tall as its bold font.
        /// </summary>
        private void InitializeComponent()
        {
            this.Height = DtmUserInterfaceBase.DefaultControlSize.Height + this.Padding.Top + this.Padding.Bottom;

            this.picture1 = new System.Windows.Forms.PictureBox();
            this.radioButton = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip();

            // icon for modified indicator
            this.picture1.Location = DtmUserInterfaceBase.DefaultStateIconArea.Location;
            this.picture1.Size = DtmUserInterfaceBase.DefaultStateIconArea.Size;
            this.picture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picture1.BackColor = Color.Transparent;

            // label out
            this.radioButton.Location = new Point(DtmUserInterfaceBase.DefaultLabelArea.Left,4);
            this.radioButton.AutoSize = false;
            this.radioButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.radioButton.BackColor = Color.Transparent;

            this.Controls.Add(this.picture1);
            this.Controls.Add(this.radioButton);

            this.radioButton.Font = new Font(this.Font, FontStyle.Bold);
            this.radioButton.Width = this.Width - this.radioButton.Left;
            this.radioButton.Height = this.radioButton.Font.Height;
        }

        /// <summary>
        /// Raises OnModifiedChanged on every check change, even when Modified keeps its value, and
        /// then OnChanged. Unchecking also lands here, but only a newly checked button runs the
        /// group loop.
        /// </summary>
        private void RadioButtonCheckedChanged(object sender, System.EventArgs e)
        {
            this.Modified = this.OldValue != this.radioButton.Checked;

            if (this.OnModifiedChanged != null)
            {
                this.OnModifiedChanged(this, System.EventArgs.Empty);
            }
            
            if (this.OnChanged != null)
            {
                this.OnChanged(this, e);
            }

            if (this.radioButton.Checked)
            {
                bool found = true;
                bool enable = false;

                // Walks the parent's controls from the highest index down. Each DtmRadioButton
                // starts a group, and each control after it, down to the next IDtmCaption, is
                // enabled only if that group belongs to this button. Example: with indices 0
                // caption, 1 field, 2 radio X, 3 caption, 4 field and 5 radio Y, checking Y
                // enables field 4, unchecks X and disables field 1. Controls above the first radio
                // button are left alone because found starts true.
                for (int i = this.Parent.Controls.Count - 1; i >= 0; i--)
                {
                    var control = this.Parent.Controls[i];
                    
                    var button = control as DtmRadioButton;

                    if (button != null)
                    {
                        found = false;

                        enable = (button == this);

                        // Unchecking another button fires that button's own handler, which updates
                        // its Modified state but skips this loop; re-checking this button changes
                        // nothing.
                        button.radioButton.Checked = enable;
                        continue;
                    }

                    var label = control as IDtmCaption;

                    if (label != null)
                    {
                        found = true;
                    }

                    if(!found)
                    {
                        control.Enabled = enable;
                    }
                }
            }
        }

        /// <summary>
        /// DtmUserInterfaceBase.GetImage picks the icon from this control's state.
        /// </summary>
        private void UpdateImage()
        {
            this.picture1.Image = DtmUserInterfaceBase.GetImage(this);
        }

        #endregion


        /// <summary>
        /// Explicit interface members forward to the control's own Enabled and Visible.
        /// </summary>
        bool IDtmRadioButton.Enabled
        {
            get
            {
                return this.Enabled;
            }

            set
            {
                this.Enabled = value;
            }
        }

        bool IDtmControl.Visible
        {
            get
            {
                return this.Visible;
            }

            set
            {
                this.Visible = value;
            }
        }
    }
}
