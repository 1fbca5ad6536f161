/*
 * WinForms field that binds a text box to one property of an object through reflection.
 * SetReference reads the property, Value formats it into text using the owner's culture, and Apply
 * parses the text back and writes it to the property. Each text change recomputes Modified against
 * the last read or applied value, raises OnChanged and recomputes IsValid from the parse result
 * and the text box's pattern check. Changes of Modified or IsValid refresh the state icon, and
 * while the field is invalid the icon shows ValidationErrorToolTip. Owner must be set before
 * values are read or written, because its culture drives both parsing and formatting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.UserInterface.DataGrid;
using BelneVel.Dtms.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    [ToolboxItem(false)]
    [System.CLSCompliant(false)]
    public class DtmEditField : UserControl, IDtmEditField
    {
        #region Events

        /// <summary>
        /// Raised only when Modified actually changes; the constructor subscribes the control
        /// itself so that the state icon is refreshed.
        /// </summary>
        public event EventHandler OnModifiedChanged;
        /// <summary>
        /// Raised only when IsValid flips; the control itself listens so it can refresh the icon
        /// and the icon's tooltip.
        /// </summary>
        public event EventHandler OnIsValidChanged;
        /// <summary>
        /// Raised after every text change. Modified has already been updated at that point, but
        /// IsValid has not yet been recomputed, so handlers see the validity of the previous text.
        /// </summary>
        public event EventHandler OnChanged;

        #endregion

        #region Private Fields

        private Label label1;
        private RegExTextBox maskedTextBox1;
        private PictureBox picture1;

        /// <summary>
        /// Value last read by SetReference or written by Apply; the field counts as modified while
        /// the parsed text differs from it.
        /// </summary>
        private object oldValue;
        /// <summary>
        /// Starts true, so the first check raises OnIsValidChanged only if it finds the input
        /// invalid.
        /// </summary>
        private bool isValid = true;
        private bool modified;

        /// <summary>
        /// Target object and property set by SetReference. While property is null, Value reads as
        /// null and Apply does nothing.
        /// </summary>
        private object instance;
        private PropertyInfo property;

        private ToolTip toolTip;
        private Label unit;

        /// <summary>
        /// Shown on the state icon only while IsValid is false.
        /// </summary>
        private string validationErrorToolTip;

        // Function which validates data input from user
        private Func<IDtmEditField, bool> validationCallback;

        /// <summary>
        /// Bridge handed to the text box in InitializeComponent. With no callback set, every input
        /// passes; otherwise the callback judges this whole field. The text box argument is not
        /// used.
        /// </summary>
        private bool Validate(TextBox textBox)
        {
            return this.validationCallback == null || this.validationCallback(this);
        }

        public Func<IDtmEditField, bool> ValidationCallback
        {
            get
            {
                return this.validationCallback;
            }
            // A new callback re-runs the text box's validation at once, so the current text is
            // judged by the new rule without waiting for an edit.
            set
            {
                this.validationCallback = value;

                this.maskedTextBox1.Validate();
            }
        }

        /// <summary>
        /// Raw, unparsed text; a validation callback receives this field and can read the text
        /// here.
        /// </summary>
        string IDtmEditField.Text
        {
            get
            {
                return this.maskedTextBox1.Text;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The control subscribes to its own events so that every change of Modified or IsValid
        /// updates the icon. It also listens to the text box for edits and for changes of its
        /// pattern validity.
        /// </summary>
        public DtmEditField()
        {
            this.InitializeComponent();

            this.OnModifiedChanged += this.DtmEditField_OnModifiedChanged;
            this.OnIsValidChanged += this.DtmEditField_OnIsValidChanged;
            this.maskedTextBox1.TextChanged += this.MaskedTextBox1TextChanged;
            this.maskedTextBox1.OnIsTextValidChanged += this.maskedTextBox1_OnIsTextValidChanged;
        }

        /// <summary>
        /// Valid needs both a parsed value and text that the text box accepts. Without an Owner or
        /// a bound property, Value is null, so the field is invalid. A FormatException while
        /// reading Value also counts as invalid.
        /// </summary>
        private void UpdateIsValid()
        {
            try
            {
                object value = this.Value;

                this.IsValid = value != null && this.maskedTextBox1.IsTextValid;
            }
            catch (FormatException)
            {
                this.IsValid = false;
            }
        }

        private void maskedTextBox1_OnIsTextValidChanged(object sender, System.EventArgs e)
        {
            this.UpdateIsValid();
        }

        #endregion

        #region IXmpValueControl Members

        /// <summary>
        /// Pattern the text box checks input against; passed straight through to the text box.
        /// </summary>
        public Regex Regex
        {
            get
            {
                return this.maskedTextBox1.Regex;
            }
            set
            {
                this.maskedTextBox1.Regex = value;
            }
        }

        private void DtmEditField_OnIsValidChanged(object sender, System.EventArgs e)
        {
            this.UpdateIcon();
            this.UpdateImageToolTip();
        }

        /// <summary>
        /// Clears the icon's tooltip while the field is valid and shows ValidationErrorToolTip
        /// while it is not.
        /// </summary>
        private void UpdateImageToolTip()
        {
            this.toolTip.SetToolTip(this.picture1, this.IsValid ? string.Empty : this.ValidationErrorToolTip);
        }

        private void DtmEditField_OnModifiedChanged(object sender, System.EventArgs e)
        {
            this.UpdateIcon();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// DtmUserInterfaceBase.GetImage picks the icon from this whole control, so the icon has to
        /// be refreshed whenever Modified or IsValid changes.
        /// </summary>
        private void UpdateIcon()
        {
            picture1.Image = DtmUserInterfaceBase.GetImage(this);
        }

        /// <summary>
        /// Example: after SetReference has read 5 from an Int32 property, typing "6" gives Value 6
        /// and Modified true, and typing "5" again makes Modified false. Text that fails to parse
        /// gives null, which counts as modified unless the old value was null too.
        /// </summary>
        private void MaskedTextBox1TextChanged(object sender, System.EventArgs e)
        {
            if (this.Value == null)
            {
                this.Modified = this.oldValue != null;
            }
            else
            {
                this.Modified = !this.Value.Equals(this.oldValue);
            }

            if (this.OnChanged != null)
            {
                this.OnChanged(this, e);
            }

            this.UpdateIsValid();
        }

        /// <summary>
        /// Empties the text, which raises TextChanged and so recomputes Modified and IsValid. For
        /// numeric types the empty text parses to null, while a string property gets an empty
        /// string.
        /// </summary>
        public void CleanText()
        {
            this.maskedTextBox1.Text = string.Empty;
        }

        #endregion

        #region IXmpEditField Members

        /// <summary>
        /// Converts the text to the bound property's type, chosen by the type's full name. Any
        /// parse failure, such as empty text, a format error or an overflow ("300" for
        /// System.Byte), is swallowed and yields null, as does an unsupported type. System.String
        /// returns the text unchanged even when empty, and IPAddress ignores the culture.
        /// </summary>
        private object Parse(CultureInfo culture)
        {
            if (this.property == null)
            {
                return null;
            }

            try
            {
                switch (this.property.PropertyType.FullName)
                {
                    case "System.String":
                        return this.maskedTextBox1.Text;
                    case "System.Byte":
                        return byte.Parse(this.maskedTextBox1.Text, culture);
                    case "System.UInt16":
                        return ushort.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Int16":
                        return short.Parse(this.maskedTextBox1.Text, culture);
                    case "System.UInt32":
                        return uint.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Int32":
                        return int.Parse(this.maskedTextBox1.Text, culture);
                    case "System.UInt64":
                        return ulong.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Int64":
                        return long.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Single":
                        return float.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Double":
                        return double.Parse(this.maskedTextBox1.Text, culture);
                    case "System.Net.IPAddress":
                        return IPAddress.Parse(this.maskedTextBox1.Text);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The getter tries the owner's culture first and then each parent culture, e.g. de-DE,
        /// then de, then the invariant culture. The invariant culture is its own parent, which ends
        /// the loop. The first non-null parse wins, and the result is null when there is no Owner
        /// or nothing parses.
        /// </summary>
        public object Value
        {
            get
            {
                if (this.Owner == null)
                {
                    return null;
                }

                CultureInfo culture = this.Owner.CurrentCulture;

                while (true)
                {
                    // try to parse for current culture

                    object value = this.Parse(culture);

                    if (value != null)
                    {
                        return value;
                    }

                    // get parent culture
                    CultureInfo parent = culture.Parent;

                    // if parent is same as current -> return null
                    if (culture == parent)
                    {
                        return null;
                    }

                    // try to parse value with parent culture
                    culture = parent;
                }
            }
            // Numbers are formatted with the owner's culture, so Owner must be set. The value must
            // be a boxed instance of exactly the property's type, since unboxing to another
            // numeric type throws InvalidCastException. IPAddress and other types use ToString.
            // Setting the text raises TextChanged, which recomputes Modified and IsValid.
            set
            {
                if (this.property == null)
                {
                    return;
                }

                switch (this.property.PropertyType.FullName)
                {
                    case "System.String":
                        this.maskedTextBox1.Text = (string)value;
                        return;
                    case "System.Byte":
                        this.maskedTextBox1.Text = ((byte)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.UInt16":
                        this.maskedTextBox1.Text = ((ushort)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.Int16":
                        this.maskedTextBox1.Text = ((short)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.UInt32":
                        this.maskedTextBox1.Text = ((uint)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.Int32":
                        this.maskedTextBox1.Text = ((int)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.UInt64":
                        this.maskedTextBox1.Text = ((ulong)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.Int64":
                        this.maskedTextBox1.Text = ((long)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.Single":
                        this.maskedTextBox1.Text = ((float)value).ToString(this.Owner.CurrentCulture);
                        return;
                    case "System.Double":
                        this.maskedTextBox1.Text = ((double)value).ToString(this.Owner.CurrentCulture);
                        return;
                }

                this.maskedTextBox1.Text = value.ToString();
            }
        }

        public bool Modified
        {
            get
            {
                return this.modified;
            }
            // Private setter: raises OnModifiedChanged and refreshes the icon only when the flag
            // actually changes.
            private set
            {
                if (this.modified != value)
                {
                    this.modified = value;

                    if (this.OnModifiedChanged != null)
                    {
                        this.OnModifiedChanged(this, System.EventArgs.Empty);
                    }

                    this.UpdateIcon();
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
            private set
            {
                if (this.isValid != value)
                {
                    this.isValid = value;

                    if (this.OnIsValidChanged != null)
                    {
                        this.OnIsValidChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        public string DtmName
        {
            // The new name is applied to the caption label before UpdateLocalizedStrings runs, so
            // the refresh already sees it.
            set
            {
                this.label1.Name = value;

                this.UpdateLocalizedStrings();
            }
        }

        public string DtmToolTip
        {
            // The tooltip's Tag keeps the caption label paired with the given text, and the
            // localized strings are refreshed right after.
            set
            {
                this.toolTip.Tag = new KeyValuePair<Control, string>(this.label1, value);

                this.UpdateLocalizedStrings();
            }
        }
        public string DtmUnit
        {
            // The unit text is shown exactly as given, without localization.
            set
            {
                this.unit.Text = value;
            }
        }

        public void Apply()
        {
            // Text that parses to no value is not written, so the bound property keeps its value
            // instead of getting its type's default.
            if (this.property == null || this.Value == null)
            {
                return;
            }

            // Value is parsed again both for the write and for oldValue, so the new baseline is
            // what was just written. Clearing Modified raises OnModifiedChanged if it was true.
            this.property.SetValue(this.instance, this.Value, null);

            this.Modified = false;
            this.oldValue = this.Value;
        }

        /// <summary>
        /// Binds the field to a property of a supported type: string, byte, 16-, 32- and 64-bit
        /// signed and unsigned integers, float, double or IPAddress. Any other type throws
        /// InvalidCastException.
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

            #endregion

            this.instance = instance;
            this.property = property;

            switch (this.property.PropertyType.FullName)
            {
                case "System.String":
                case "System.UInt16":
                case "System.UInt32":
                case "System.UInt64":
                case "System.Single":
                case "System.Double":
                case "System.Byte":
                case "System.Int16":
                case "System.Int32":
                case "System.Int64":
                case "System.Net.IPAddress":
                    object value = property.GetValue(instance, null);

                    // oldValue is set before Value, so the TextChanged raised by setting Value
                    // compares against the new baseline. Modified is then forced to false in case
                    // the text round trip does not reproduce an equal value.
                    this.oldValue = value;
                    this.Value = value;

                    this.Modified = false;
                    return;
            }

            throw new InvalidCastException();
        }

        #endregion

        /// <summary>
        /// Looks the property up by name. An unknown name makes GetProperty return null, which the
        /// other overload rejects with ArgumentNullException.
        /// </summary>
        public void SetReference(object instance, string propertyName)
        {
            SetReference(instance, instance.GetType().GetProperty(propertyName));
        }

        /// <summary>
        /// Both the caption and the tooltip are resolved through the Owner current at call time.
        /// </summary>
        public void UpdateLocalizedStrings()
        {
            this.label1.UpdateLocalizedCaption(Owner);
            this.toolTip.UpdateLocalizedCaption(Owner);
        }

        /// <summary>
        /// Supplies CurrentCulture for parsing and formatting and is passed on to caption
        /// localization; while it is null, Value reads as null.
        /// </summary>
        public IDtmBase Owner
        {
            get; set;
        }

        /// <summary>
        /// Builds the state icon, caption label, input box and unit label in fixed areas from
        /// DtmUserInterfaceBase. The text box gets Validate as its callback before any other setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolTip = new System.Windows.Forms.ToolTip();
            this.picture1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.maskedTextBox1 = new RegExTextBox();
            this.maskedTextBox1.ValidationCallback = this.Validate;
            this.SuspendLayout();

            // state icon
            this.picture1.Location = DtmUserInterfaceBase.DefaultStateIconArea.Location;
            this.picture1.Size = DtmUserInterfaceBase.DefaultStateIconArea.Size;
            this.picture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;

            // caption
            this.label1.AutoSize = false;
            this.label1.Location = DtmUserInterfaceBase.DefaultLabelArea.Location;
            this.label1.Name = "label1";
            this.label1.Size = DtmUserInterfaceBase.DefaultLabelArea.Size;
            this.label1.TextAlign = ContentAlignment.MiddleRight;

            // input
            this.maskedTextBox1.Location = DtmUserInterfaceBase.DefaultInputArea.Location;
            this.maskedTextBox1.Name = "maskedTextBox1";
            this.maskedTextBox1.Size = DtmUserInterfaceBase.DefaultInputArea.Size;

            // unit
            this.unit = new System.Windows.Forms.Label();
            this.unit.AutoSize = false;
            this.unit.Location = DtmUserInterfaceBase.DefaultUnitArea.Location;
            this.unit.Size = DtmUserInterfaceBase.DefaultUnitArea.Size;
            this.unit.TextAlign = ContentAlignment.MiddleLeft;

            this.Controls.Add(this.unit);
            this.Controls.Add(this.maskedTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picture1);
            this.Name = "DtmEditField";
            this.Size = DtmUserInterfaceBase.DefaultControlSize;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Re-runs the text box's validation on demand, the same step that setting a new
        /// ValidationCallback triggers.
        /// </summary>
        public void ValidateData()
        {
            this.maskedTextBox1.Validate();
        }

        public string ValidationErrorToolTip
        {
            get
            {
                return this.validationErrorToolTip;
            }
            // Refreshes the icon tooltip at once, so a new message appears even when IsValid stays
            // false.
            set
            {
                this.validationErrorToolTip = value;

                this.UpdateImageToolTip();
            }
        }

        /// <summary>
        /// Explicit interface members forward to the control's own Enabled and Visible.
        /// </summary>
        bool IDtmEditField.Enabled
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
