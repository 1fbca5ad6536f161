/*
 * Binds a check box to a bool or byte property of an object and tracks whether the user has
 * changed it. SetReference reads the property, keeps the value as OldValue and ticks the box to
 * match. Each CheckedChanged compares the box with OldValue to set Modified, then raises
 * OnChanged. Apply writes the box back, storing a byte as 1 or 0, and makes the written value the
 * new OldValue. Changes of Modified or IsValid, along with Apply, SetReference and SetValue,
 * refresh the state icon through DtmUserInterfaceBase.GetImage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    [System.CLSCompliant(false)]
    [ToolboxItem(false)]
    public class DtmCheckBox : UserControl, IDtmCheckBox
    {
        /// <summary>
        /// The bound object and property are set only by SetReference. Until then property is null,
        /// and Apply returns without writing.
        /// </summary>
        private object instance;
        private PropertyInfo property;
        private CheckBox systemCheckBox1;
        private PictureBox pictureBox1;
        private ToolTip toolTip;
        /// <summary>
        /// OldValue is the baseline that the current check state is compared with to decide
        /// Modified.
        /// </summary>
        private bool OldValue { get; set; }
        private bool modified;

        #region IDtmCheckBox Members

        /// <summary>
        /// Modified state
        /// </summary>
        /// <returns>Value</returns>
        public bool Modified
        {
            get { return modified; }
            private set
            {
                // The event is raised only on a real change of state. Its handler also refreshes
                // the icon.
                if (modified == value)
                    return;
                modified = value;

                if (OnModifiedChanged != null)
                    OnModifiedChanged(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler OnModifiedChanged;

        // this control is always valid
        public bool IsValid { get { return true; } }

        /// <summary>
        /// Boolean state
        /// </summary>
        /// <returns>Value</returns>
        public bool Value
        {
            get { return systemCheckBox1.Checked; }
            set
            {
                // Assigning a different value fires CheckedChanged, which recomputes Modified
                // against OldValue and raises OnChanged.
                if (systemCheckBox1.Checked == value)
                    return;

                systemCheckBox1.Checked = value;
            }
        }

        // this control is always valid
        public event EventHandler OnIsValidChanged;

        #endregion

        #region IDtmControl Members

        public string DtmName
        {
            set
            {
                // The inner check box carries the name, and UpdateLocalizedStrings passes that
                // check box to UpdateLocalizedCaption with the owner.
                systemCheckBox1.Name = value;
                UpdateLocalizedStrings();
            }
        }

        public string DtmToolTip
        {
            set
            {
                toolTip.Tag = new KeyValuePair<Control, string>(systemCheckBox1, value);
                UpdateLocalizedStrings();
            }
        }

        public string DtmUnit { get; set; }

        #endregion

        #region IDtmCheckBox Members

        public void Apply()
        {
            if (property == null)
                return;

            // Save values inside store variables
            bool value = systemCheckBox1.Checked;
            // Modified is captured before it is reset below, so the code can tell whether the
            // control had changes before this Apply.
            bool modified = Modified;

            Type propertyType = property.PropertyType;
            // Only bool and byte properties are handled. A checked box writes true or 1, and an
            // unchecked box writes false or 0.
            if (propertyType == typeof(bool))
                property.SetValue(instance, value, null);
            else if (propertyType == typeof(byte))
                property.SetValue(instance, (byte)(value ? 1 : 0), null);
            else
                throw new InvalidOperationException(); // This should never be happening, but it does potentially

            // Store old value
            OldValue = value;

            // this control can't be modified anymore
            Modified = false;
            // Send event
            if (modified && OnModifiedChanged != null)
            {
                OnModifiedChanged(this, System.EventArgs.Empty);
                UpdateImage();
            }
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            if (property == null)
                throw new ArgumentNullException("property");

            Type propertyType = property.PropertyType;
            bool value;
            // Any nonzero byte counts as checked, so a stored value of 2 shows a ticked box.
            if (propertyType == typeof(bool))
                value = (bool)property.GetValue(instance, null);
            else if (propertyType == typeof(byte))
                value = (byte)property.GetValue(instance, null) != 0;
            else
                throw new ArgumentException(); // This should never happening, but it does potentially

            // The fields are assigned only after the type check passes, so an unsupported property
            // leaves any earlier binding in place.
            this.instance = instance;
            this.property = property;

            // OldValue is updated before Checked. The CheckedChanged fired by the assignment then
            // compares equal values and computes Modified as false.
            OldValue = value;
            systemCheckBox1.Checked = value;
            Modified = false;
            UpdateImage();
        }

        /// <summary>
        /// Sets a new baseline and shows it without binding to any property; the same ordering as
        /// in SetReference keeps Modified false.
        /// </summary>
        public void SetValue(bool value)
        {
            OldValue = value;
            systemCheckBox1.Checked = value;
            Modified = false;
            UpdateImage();
        }

        public event EventHandler OnChanged;

        public void UpdateLocalizedStrings()
        {
            systemCheckBox1.UpdateLocalizedCaption(Owner);
            toolTip.UpdateLocalizedCaption(Owner);
        }

        #endregion

        #region IOwnedByDtm Members
        public IDtmBase Owner { get; set; }

        #endregion

        #region Widget related functionality

        public DtmCheckBox()
        {
            // Initializes control components
            InitializeComponent();

            // Each user click ends up in the handler below, which keeps Modified in step with the
            // box.
            systemCheckBox1.CheckedChanged += checkBox1_CheckedChanged;

            // The control subscribes to its own events so the icon follows every change of the
            // modified or valid state.
            OnModifiedChanged += DtmCheckBox_OnModifiedChanged;
            OnIsValidChanged += DtmCheckBox_OnIsValidChanged;
        }

        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            // With OldValue false, ticking the box makes Modified true, and unticking it again
            // sets Modified back to false.
            Modified = OldValue != systemCheckBox1.Checked;

            if (OnChanged != null)
                OnChanged(this, e);
        }

        /// <summary>
        /// This function creates and initializes all control components
        /// </summary>
        private void InitializeComponent()
        {
            // pictureBox1
            pictureBox1 = new PictureBox();
            pictureBox1.Location = DtmUserInterfaceBase.DefaultStateIconArea.Location;
            pictureBox1.Size = DtmUserInterfaceBase.DefaultStateIconArea.Size;
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;

            // checkBox1
            systemCheckBox1 = new CheckBox();
            systemCheckBox1.Location = DtmUserInterfaceBase.DefaultInputArea.Location;
            systemCheckBox1.Size = DtmUserInterfaceBase.DefaultInputArea.Size;

            // this
            toolTip = new ToolTip();
            Size = DtmUserInterfaceBase.DefaultControlSize;

            Controls.Add(pictureBox1);
            Controls.Add(systemCheckBox1);
        }

        private void DtmCheckBox_OnIsValidChanged(object sender, System.EventArgs e)
        {
            UpdateImage();
        }

        private void DtmCheckBox_OnModifiedChanged(object sender, System.EventArgs e)
        {
            UpdateImage();
        }

        private void UpdateImage()
        {
            // GetImage receives the whole control, so the icon chosen can depend on its current
            // Modified and IsValid state.
            pictureBox1.Image = DtmUserInterfaceBase.GetImage(this);
        }

        #endregion

        #region IDtmControl Members

        bool IDtmCheckBox.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IDtmControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        #endregion
    }
}
