/*
 * Binds a drop-down list to an object's property and tracks changes and validity. Items are either
 * plain values or the display strings of a translation table that maps internal values to text. In
 * the table case SelectedItem converts between the two. SetReference reads the property into
 * OldValue, treating null as a localized void entry, and adds that value to the list if it is
 * missing. Each selection change compares the shown item with OldValue to set Modified, raises
 * OnChanged and re-evaluates validity. Apply writes the selection back, turning the void entry
 * into null, and makes the result the new baseline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    [System.CLSCompliant(false)]
    [ToolboxItem(false)]
    public class DtmComboBox : UserControl, IDtmComboBox
    {
        /// <summary>
        /// TranslationTable maps internal values (keys) to display strings (values). When it is
        /// set, the list holds only the strings, and lookups go both ways through it.
        /// </summary>
        private IDictionary<object, string> TranslationTable;
        private PictureBox Icon;
        private Label Caption;
        private ComboBox ComboBox;

        // Used to remember old value for comparison
        private object OldValue;
        private object Instance;
        private PropertyInfo Property;
        // Difference between OldValue: VoidValue is used inside the dtm, 
        //   where the "OldValue" is directly saved back to the property inside the DtmInstance
        private string voidValue;
        private ToolTip toolTip;
        private Label unit;

        /// <summary>
        /// The void text is loaded lazily from the owner's "UI_Void" resource. While Owner is null
        /// it stays null and is tried again on the next read.
        /// </summary>
        private string VoidValue
        {
            get
            {
                // Load the "VoidValue" string from resources
                if (voidValue == null && Owner != null)
                    voidValue = Owner.GetLocalizedString("UI_Void");

                return voidValue;
            }
        }

        #region IDtmComboBox Members

        /// <summary>
        /// Handles initilization of the combo box
        /// </summary>	
        public DtmComboBox()
        {
            //Initializes control components
            InitializeComponent();

            // Attach event handlers
            ComboBox.SelectedIndexChanged += ComboBoxSelectedIndexChanged;
            // DropDownList lets the user pick only listed items and not type free text.
            ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void ComboBoxSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // OldValue holds an internal value, so with a table it is translated to its display
            // string before comparing. An OldValue missing from the table leaves null here, and
            // the control then counts as modified.
            object oldValue = null;

            if (TranslationTable == null)
            {
                oldValue = OldValue;
            }
            else if (OldValue != null && TranslationTable.ContainsKey(OldValue))
            {
                oldValue = TranslationTable[OldValue];
            }

            if (oldValue != null)
            {
                // With the table {1: "On", 0: "Off"} and an OldValue of 0, selecting "On" compares
                // "On" with "Off" and sets Modified to true.
                Modified = !ComboBox.SelectedItem.Equals(oldValue);
            }
            else
            {
                Modified = true;
            }


            Icon.Image = DtmUserInterfaceBase.GetImage(this);

            if (OnChanged != null)
                OnChanged(this, e);

            // UpdateIsValid runs first and ValidateCallbacks second, so the callback's result
            // decides IsValid. With no callback, the result is valid.
            UpdateIsValid();
            ValidateCallbacks();
        }

        /// <summary>
        /// This function creates and initializes all control components
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // Icon
            Icon = new PictureBox();
            toolTip = new ToolTip();
            Icon.Size = DtmUserInterfaceBase.DefaultStateIconArea.Size;
            Icon.Location = DtmUserInterfaceBase.DefaultStateIconArea.Location;
            Icon.SizeMode = PictureBoxSizeMode.StretchImage;

            // ComboBox
            ComboBox = new ComboBox();
            ComboBox.Location = DtmUserInterfaceBase.DefaultInputArea.Location;
            ComboBox.Size = DtmUserInterfaceBase.DefaultInputArea.Size;

            // Unite
            unit = new Label();
            unit.AutoSize = false;
            unit.Location = DtmUserInterfaceBase.DefaultUnitArea.Location;
            unit.Size = DtmUserInterfaceBase.DefaultUnitArea.Size;
            unit.TextAlign = ContentAlignment.MiddleLeft;

            // Caption
            Caption = new Label();
            Caption.AutoSize = false;
            Caption.Location = DtmUserInterfaceBase.DefaultLabelArea.Location;
            Caption.Size = DtmUserInterfaceBase.DefaultLabelArea.Size;
            Caption.TextAlign = ContentAlignment.MiddleRight;

            // DtmComboBox
            Controls.Add(Icon);
            Controls.Add(Caption);
            Controls.Add(ComboBox);
            Controls.Add(unit);

            Size = DtmUserInterfaceBase.DefaultControlSize;
            ResumeLayout();
        }

        /// <summary>
        /// Sets list of possible values
        /// </summary>
        /// <param name="values">List of possible values</param>
        public void SetValues(IEnumerable<object> values)
        {
            if (values == null)
                throw new ArgumentNullException("values");

            // The selection is read as an internal value before the list is cleared, then restored
            // into the rebuilt list.
            object selectedItem = SelectedItem;
            ComboBox.Items.Clear();
            TranslationTable = null;
            ComboBox.Items.AddRange(values.ToArray());
            SelectedItem = selectedItem;
        }

        /// <summary>
        /// Sets enumeration with internal and displayed values
        /// </summary>
        /// <param name="values">Values</param>
        public void SetValues(IDictionary<object, string> values)
        {
            if (values == null)
                throw new ArgumentNullException("values");

            object selectedItem = SelectedItem;
            ComboBox.Items.Clear();
            // The table is replaced before the restore, so the remembered key is now looked up in
            // the new table.
            TranslationTable = values;
            ComboBox.Items.AddRange(new List<string>(values.Values).ToArray());

            // A remembered key missing from the new table falls back to the first item. With no
            // earlier selection nothing is chosen, and UpdateIsValid then reports invalid.
            if (selectedItem != null)
            {
                if (TranslationTable.ContainsKey(selectedItem))
                    SelectedItem = selectedItem;
                else
                    SelectMinValue();
            }

            UpdateIsValid();
        }

        /// <summary>
        /// Selects the lowest possible value of combo box.
        /// </summary>
        private void SelectMinValue()
        {
            // Index 0 is the first item in list order. An empty list leaves the selection and
            // validity untouched.
            if (ComboBox.Items.Count != 0)
            {
                ComboBox.SelectedIndex = 0;
                UpdateIsValid();
            }
        }

        /// <summary>
        /// Sets the currently selected item
        /// </summary>
        /// <param name="value">Value</param>
        public void SelectValue(object value)
        {
            if (TranslationTable != null)
            {
                // With a table, the value must be one of its keys, because the indexer throws for
                // a missing key.
                value = TranslationTable[value];
            }

            foreach (object item in ComboBox.Items)
            {
                // Equals is used so that boxed values, such as two separate boxed ints of 5, match
                // by value.
                if (item.Equals(value))
                {
                    ComboBox.SelectedItem = item;
                    UpdateIsValid();
                    return;
                }
            }

            // A value that matches no item falls back to the first entry.
            SelectMinValue();
        }

        /// <summary>
        /// Currently selected item (Internal value if a translation table is used.)
        /// </summary>
        /// <returns>Currently selected item</returns>
        public object SelectedItem
        {
            get
            {
                if (TranslationTable == null)
                    return ComboBox.SelectedItem;

                if (ComboBox.SelectedItem == null)
                    return null;

                // The reverse lookup returns the first key whose display string matches, so if
                // several keys share a string, one of them is returned.
                foreach (var kvp in TranslationTable)
                    if (kvp.Value == (string)ComboBox.SelectedItem)
                        return kvp.Key;

                // Reached when the shown string has no entry in the table.
                throw new InvalidOperationException();
            }
            set
            {
                // A non-null value is turned into its display string before it is matched against
                // the list items.
                object translatedValue = (value == null || TranslationTable == null) ?
                    value : TranslationTable[value];

                if (SelectedItem == translatedValue)
                    return;

                // Changing the selection also fires SelectedIndexChanged, so the handler's updates
                // to Modified and validity run here as well.
                ComboBox.SelectedItem = translatedValue;
                UpdateIsValid();
                if (ValidationCallback != null)
                    ValidateCallbacks();

                if (OnChanged != null)
                    OnChanged(this, System.EventArgs.Empty);
            }
        }

        private bool modified;
        /// <returns>Modified state</returns>
        public bool Modified
        {
            get { return modified; }
            private set
            {
                if (modified == value)
                    return;
                modified = value;
                // The icon is refreshed before the event is raised, so listeners see the updated
                // image.
                Icon.Image = DtmUserInterfaceBase.GetImage(this);

                if (OnModifiedChanged != null)
                    OnModifiedChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Validates all callback functions
        /// </summary>
        private void ValidateCallbacks()
        {
            bool isValid = true;

            if (ValidationCallback != null)
            {
                // The single callback's result is ANDed into a starting value of true, so that
                // result alone decides validity.
                isValid &= ValidationCallback(this);
            }

            IsValid = isValid;
        }

        /// <summary>
        /// Gets or sets a function that is called during the combo boxes validation.
        /// </summary>
        public Func<IDtmComboBox, bool> ValidationCallback { get; set; }

        public event EventHandler OnModifiedChanged;

        /// <summary>
        /// Updates the valid state
        /// </summary>
        private void UpdateIsValid()
        {
            // Any selected item counts as valid; the validation callback can refine this
            // afterwards.
            IsValid = ComboBox.SelectedItem != null;
        }

        private bool isValid = true;
        /// <summary>
        /// indicates whether the current state is valid or not
        /// </summary>
        /// <returns>Valid state</returns>
        public bool IsValid
        {
            get { return isValid; }
            private set
            {

                if (isValid != value)
                {
                    isValid = value;
                    Icon.Image = DtmUserInterfaceBase.GetImage(this);

                    if (OnIsValidChanged != null)
                        OnIsValidChanged(this, System.EventArgs.Empty);
                }
            }
        }

        public event EventHandler OnIsValidChanged;

        #endregion

        #region IDtmControl Members

        public string DtmName
        {
            set
            {
                Caption.Name = value;
                // The inner list gets the name with ".Input" appended, so "Speed" becomes
                // "Speed.Input", and a null name stays null.
                ComboBox.Name = value == null ? null : value + ".Input";
            }
        }

        public string DtmToolTip
        {
            set
            {
                // The tooltip is attached to the caption label, not to the list itself.
                toolTip.Tag = new KeyValuePair<Control, string>(Caption, value);
                UpdateLocalizedStrings();
            }
        }

        public string DtmUnit
        {
            set { unit.Text = value; }
        }

        #endregion

        #region IDtmComboBox Members

        /// <summary>
        /// Applies changes to a data property
        /// </summary>
        public void Apply()
        {
            if (Property == null)
                return;

            object value = SelectedItem;

            // Store old value in store variable
            if (value != null && value.ToString() == VoidValue)
                value = null;

            bool modified = Modified;

            Property.SetValue(Instance, value, null);
            // A null that was just written is remembered as the void text, matching how
            // SetReference stores a null property value.
            OldValue = value ?? VoidValue;
            Modified = false;

            // Inform others
            if (modified && OnModifiedChanged != null)
            {
                OnModifiedChanged(this, System.EventArgs.Empty);
                Icon.Image = DtmUserInterfaceBase.GetImage(this);
            }
        }

        public void SetReference(object instance, string propertyName)
        {
            // GetProperty returns null for an unknown name, which the other overload then rejects
            // with ArgumentNullException.
            SetReference(instance, instance.GetType().GetProperty(propertyName));
        }

        public void SetReference(object instance, PropertyInfo property)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            if (property == null)
                throw new ArgumentNullException("property");

            Property = property;
            Instance = instance;

            // Remember the original value of the property
            OldValue = property.GetValue(instance, null);

            // A null property value is shown as the localized void entry.
            if (OldValue == null)
                OldValue = VoidValue;

            // With a table, OldValue must be one of its keys, because the indexer throws
            // otherwise.
            object oldValue = TranslationTable == null ? OldValue : TranslationTable[OldValue];

            // The current value is added to the list when it is absent, so it can always be shown,
            // for example the void entry.
            if (!ComboBox.Items.Contains(oldValue))
                ComboBox.Items.Add(oldValue);

            // OldValue is set before this selection, so the handler fired by it finds no
            // difference from the baseline.
            ComboBox.SelectedItem = oldValue;
            UpdateIsValid();

            // Update modified state if necessary
            bool modified = Modified;
            Modified = false;

            if (modified && OnModifiedChanged != null)
                OnModifiedChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler OnChanged;

        public void UpdateLocalizedStrings()
        {
            Caption.UpdateLocalizedCaption(Owner);
            toolTip.UpdateLocalizedCaption(Owner);
        }

        #endregion

        #region IOwnedByDtm Members

        public IDtmBase Owner { get; set; }

        #endregion

        #region IDtmComboBox Members

        bool IDtmComboBox.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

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
