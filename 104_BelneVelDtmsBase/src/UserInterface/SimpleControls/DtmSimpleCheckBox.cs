/*
 * Plain CheckBox exposed through the DTM control interface and used only for its checked state. It
 * cannot bind to a property: SetReference throws NotSupportedException, Apply does nothing,
 * Modified is always false and IsValid is always true. Its caption and tooltip are localized
 * through Owner, and the tooltip targets the checkbox itself.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public class DtmSimpleCheckBox : CheckBox, IDtmSimpleCheckBox
    {
        public DtmSimpleCheckBox()
        {
            this.toolTip = new ToolTip();

            // AutoSize lets the box grow with its caption, and IDtmSimpleControl.Right then
            // reflects that width.
            this.AutoSize = true;
        }

        public bool Modified
        {
            get
            {
                return false;
            }
        }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Declared for the interface; this class never raises them.
        /// </summary>
        public event EventHandler OnModifiedChanged;
        public event EventHandler OnIsValidChanged;
        public event EventHandler OnChanged;

        public string DtmName
        {
            set
            {
                this.Name = value;
            }
        }

        public string DtmToolTip
        {
            set
            {
                this.toolTip.Tag = new KeyValuePair<Control, string>(this, value);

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

        public void Apply()
        {
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            throw new NotSupportedException();
        }

        public void UpdateLocalizedStrings()
        {
            this.UpdateLocalizedCaption(this.Owner);
            this.toolTip.UpdateLocalizedCaption(this.Owner);
        }

        /// <summary>
        /// Read-only view of Checked; callers cannot set the state through IDtmSimpleCheckBox.
        /// </summary>
        bool IDtmSimpleCheckBox.Checked
        {
            get
            {
                return this.Checked;
            }
        }

        int IDtmSimpleControl.Right
        {
            get
            {
                return this.Right;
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

        private readonly ToolTip toolTip;
    }
}
