/*
 * Read-only WinForms display of a caption and a value text that implements the same control
 * interface as the editable fields. It never binds to a property: SetReference and Apply do
 * nothing, IsValid is always true and Modified is always false. The three events are never raised
 * by this class. Callers set Value directly, and the caption and tooltip are localized through
 * Owner.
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
    [ToolboxItem( false )]

    [System.CLSCompliant( false )]
    public class DtmLabel : UserControl, IDtmLabel
    {
        #region Private fields

        private Label label1;
        private Label label2;
        private ToolTip toolTip;

        #endregion

        #region Construction

        public DtmLabel()
        {
            this.InitializeComponent();
        }

        #endregion

        #region IXmpLabelControl Members

        public event EventHandler OnChanged;
        public event EventHandler OnIsValidChanged;
        public event EventHandler OnModifiedChanged;        
      
        public string DtmName
        {
            set
            {
                this.label1.Name = value;

                this.UpdateLocalizedStrings();
            }
        }

        /// <summary>
        /// Being virtual, this can be overridden. This version attaches the tooltip to the value
        /// label rather than the caption and then refreshes the localized strings.
        /// </summary>
        public virtual string DtmToolTip
        {
            set
            {
                this.toolTip.Tag = new KeyValuePair<Control, string>(this.label2, value);

                this.UpdateLocalizedStrings();
            }
        }

        /// <summary>
        /// Stored only; this control shows no unit label.
        /// </summary>
        public string DtmUnit
        {
            get;set;            
        }

        public bool IsValid
        {
            get
            {
                return true;
            }
        }

        public bool Modified
        {
            get
            {
                return false;
            }
        }

        public IDtmBase Owner
        {
            get;set;            
        }

        /// <summary>
        /// Plain text of the value label; nothing is parsed or checked.
        /// </summary>
        public string Value
        {
            get
            {
                return this.label2.Text;
            }
            set
            {
                this.label2.Text = value;
            }
        }

        public void Apply()
        {
        }

        /// <summary>
        /// Ignores the binding, so a label never writes back to any object.
        /// </summary>
        public void SetReference(object instance, PropertyInfo property)
        {
        }

        #endregion

        /// <summary>
        /// Shows the text as the value's tooltip as it is, without localization.
        /// </summary>
        protected void SetToolTip(string text)
        {
            this.toolTip.SetToolTip(this.label2, text);
        }

        public void UpdateLocalizedStrings()
        {
            this.label1.UpdateLocalizedCaption(this.Owner);
            this.toolTip.UpdateLocalizedCaption(this.Owner);            
        }

        /// <summary>
        /// Places the caption and the value in the same DtmUserInterfaceBase areas the edit field
        /// uses, so labels and fields line up; there is no state icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.SuspendLayout();

            // caption
            this.label1.AutoSize = false;
            this.label1.Location = DtmUserInterfaceBase.DefaultLabelArea.Location;
            this.label1.Name = "label1";
            this.label1.Size = DtmUserInterfaceBase.DefaultLabelArea.Size;
            this.label1.TextAlign = ContentAlignment.MiddleRight;

            // value
            this.label2.Location = DtmUserInterfaceBase.DefaultInputArea.Location;
            this.label2.Name = "label2";
            this.label2.Size = DtmUserInterfaceBase.DefaultInputArea.Size;
            this.label2.TextAlign = ContentAlignment.MiddleLeft;

            this.Size = DtmUserInterfaceBase.DefaultControlSize;
            this.Name = "DtmLabel";
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        bool IDtmLabel.Enabled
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
