namespace LanviTix.Properties.Editors
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Markup;

    /// <summary>
    /// Defines an editor for <see cref="IPropertyItem"/> objects which allows to select multiple entries from a drop down list and to edit the selection based on the selected item.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "ItemContainerStyle", StyleTargetType = typeof(LanviTix.Properties.Grid.PropertyItem))]
    public class EditableComboBoxItemEditor : Control, IPropertyItemEditor, IPropertyItemEditorRefresh, IPropertyItemEditorValidation
    {
        /// <summary>
        /// Identifies the <see cref="DropDownItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DropDownItemsProperty = DependencyProperty.Register(nameof(DropDownItems), typeof(IList<string>), typeof(EditableComboBoxItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(EditableComboBoxItemEditor), new PropertyMetadata(Editors.LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="HasMultipleValues"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasMultipleValues), typeof(bool), typeof(EditableComboBoxItemEditor), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="HasMultipleValues"/> dependency property.
        /// </summary>
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="ReadOnlyDropDownItems"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey ReadOnlyDropDownItemsPropertyKey = DependencyProperty.RegisterReadOnly(nameof(ReadOnlyDropDownItems), typeof(IList<string>), typeof(EditableComboBoxItemEditor), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="ReadOnlyDropDownItems"/> dependency property.
        /// </summary>
        public static DependencyProperty ReadOnlyDropDownItemsProperty = ReadOnlyDropDownItemsPropertyKey.DependencyProperty;

        /// <summary>
        /// The <see cref="ValidationResponse"/> from the last validation.
        /// </summary>
        private ValidationResponse currentValidation;

        /// <summary>
        /// Initializes static members of the <see cref="EditableComboBoxItemEditor"/> class. 
        /// </summary>
        static EditableComboBoxItemEditor()
        {
            // Makes the control look up its default template by its own type; without it the
            // Control base style is used, no "editableComboBox" part is found and CurrentComboBox
            // stays null.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditableComboBoxItemEditor), new FrameworkPropertyMetadata(typeof(EditableComboBoxItemEditor)));
        }

        /// <summary>
        /// Occurs when the current validation has changed.
        /// </summary>
        public event EventHandler CurrentValidationChanged;

        /// <summary>
        /// Gets the current validation.
        /// </summary>
        public ValidationResponse CurrentValidation
        {
            get => this.currentValidation;

            private set
            {
                // Reference comparison: reassigning the same response does not raise
                // CurrentValidationChanged, so listeners only hear about real changes.
                if (this.currentValidation == value)
                {
                    return;
                }

                this.currentValidation = value;
                this.CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the currently used <see cref="ComboBox"/> control.
        /// </summary>
        public ComboBox CurrentComboBox { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the editor supports multi selection.
        /// </summary>
        public bool MultiSelectionSupport
        {
            get
            {
                // Always true; GetCombinedAllowedValues and WriteValueToSelectedObjects work over
                // every selected object, not just the first.
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the items that should be available within the drop down list.
        /// </summary>
        public IList<string> DropDownItems
        {
            get => (IList<string>)this.GetValue(DropDownItemsProperty);

            set => this.SetValue(DropDownItemsProperty, value);
        }

        /// <summary>
        /// Gets the last index of the drop down item which was open.
        /// </summary>
        public int? DropDownOpenIndex { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a value has multiple values.
        /// </summary>
        public bool HasMultipleValues
        {
            get => (bool)this.GetValue(HasMultipleValuesProperty);

            private set => this.SetValue(HasMultipleValuesPropertyKey, value);
        }

        /// <summary>
        /// Gets a value indicating how labels are shown.
        /// </summary>
        /// <value>The label mode.</value>
        public LabelMode LabelMode
        {
            get => (LabelMode)this.GetValue(LabelModeProperty);

            set => this.SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets the read only drop down items.
        /// </summary>
        public IList<string> ReadOnlyDropDownItems
        {
            get => (IList<string>)this.GetValue(ReadOnlyDropDownItemsProperty);

            private set => this.SetValue(ReadOnlyDropDownItemsPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the current item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is currently refreshing the <see cref="PropertyItem"/>.
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is currently updating the content of its underlying <see cref="CurrentItem"/>.
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <summary>
        /// Gets or sets the original values (before the user has edited anything).
        /// </summary>
        private object[] OriginalValues { get; set; }

        /// <summary>
        /// The <see cref="IPropertyItemValidator"/> being used.
        /// </summary>
        private IPropertyItemValidator CurrentValidator { get; set; }

        /// <summary>
        /// When the default style is applied (at startup).
        /// </summary>
        [SuppressMessage("Design", "RCS1159:Use a logging framework.", Justification = "Logging currently not supported.")]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template part must be named "editableComboBox" and be a ComboBox; a missing part
            // leaves CurrentComboBox null, and every method that needs it then returns early.
            this.CurrentComboBox = (ComboBox)this.GetTemplateChild("editableComboBox");
            if (this.CurrentComboBox != null)
            {
                // AddHandler on the routed TextChanged catches edits from the ComboBox's inner
                // editable TextBox, which raises the event rather than the ComboBox itself.
                this.CurrentComboBox.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(this.OnTextBoxTextChanged));
                this.CurrentComboBox.DropDownOpened += this.OnDropDownOpened;
                this.CurrentComboBox.DropDownClosed += this.OnDropDownClosed;
            }

            // The template can be applied after Load, so the text is refreshed here too;
            // RefreshPropertyItem returns early if no item is loaded yet.
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Occurs when a text change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set by RefreshPropertyItem raises TextChanged as well; that method validates
            // once in its finally block, so this only validates what the user types.
            if (!this.IsRefreshingPropertyItem)
            {
                this.RefreshValidation();
            }
        }

        /// <summary>
        /// Loads the property item.
        /// </summary>
        /// <param name="propertyItem">The property item.</param>
        public void Load(IPropertyItem propertyItem)
        {
            // Load does not detach from a previously loaded item; Close must be called first or
            // the old item's events stay attached.
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged += this.OnObjectMetadataChanged;

            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Closes the connection to the <see cref="IPropertyItem" />.
        /// </summary>
        public void Close()
        {
            if (this.CurrentItem == null)
            {
                return;
            }

            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnObjectMetadataChanged;

            this.CurrentItem = null;
            this.OriginalValues = null;
            this.DropDownItems = null;
            this.ReadOnlyDropDownItems = null;
            this.CurrentValidation = null;
            this.CurrentValidator = null;
        }

        /// <summary>
        /// Implements <see cref="IPropertyItemEditorRefresh.Refresh"/> which is called when the bound entry should manually be refreshed.
        /// </summary>
        public void Refresh()
        {
            this.RefreshPropertyItem();
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="Keyboard.KeyDown"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled || this.CurrentComboBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Return:
                    // A value that fails validation leaves the typed text in place and the key
                    // unhandled, so the user can correct it.
                    if (!this.WriteValueToSelectedObjects())
                    {
                        break;
                    }

                    this.RefreshPropertyItem();
                    this.SelectAll();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    {
                        // Escape drops the typed text by reloading the current object values.
                        this.RefreshPropertyItem();
                        this.SelectAll();
                        e.Handled = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Called just before the <see cref="E:System.Windows.UIElement.IsKeyboardFocusWithinChanged" /> event is raised on this object.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.DependencyPropertyChangedEventArgs" /> that contains the event data.</param>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            // Losing focus commits the text; the refresh then shows the stored value again even
            // when validation failed and nothing was written.
            if (!this.IsKeyboardFocusWithin)
            {
                this.WriteValueToSelectedObjects();
                this.RefreshPropertyItem();
            }
        }

        /// <summary>
        /// Converts the given<paramref name="value"/> to a string and returns it.
        /// </summary>
        /// <returns>The string representation of <paramref name="value"/></returns>
        private static string ConvertToString(object value)
        {
            // IConvertible values are formatted with the current culture, e.g. 1.5 is shown as
            // "1,5" under a German culture, so validators must parse in the same culture.
            return value is IConvertible convertible
                ? convertible.ToString(CultureInfo.CurrentCulture)
                : value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Gets the values that are shown within the drop down list.
        /// </summary>
        /// <returns>The allowed values.</returns>
        private IList<string> GetAllowedValues()
        {
            List<string> allowedValues = new List<string>();

            // The "multiple values" placeholder is listed first so it can be picked to keep every
            // object's own value.
            if (this.HasMultipleValues)
            {
                allowedValues.Add(Properties.Resources.MultipleValuesInfo);
            }

            allowedValues.AddRange(this.GetCombinedAllowedValues());

            return allowedValues;
        }

        /// <summary>
        /// Gets all allowed values (from all selected objects).
        /// </summary>
        /// <returns>The shared allowed values of all selected objects.</returns>
        private IEnumerable<string> GetCombinedAllowedValues()
        {
            // Keeps the order of the first object's list and removes what any other object lacks;
            // e.g. {A,B,C} and {C,A} give {A,C}. Requires at least one selected object.
            List<string> combinedAllowedValues = new List<string>(PropertyDescriptorMetadata.GetEditableComboBoxItems(CurrentItem.SelectedObjects[0]) ?? Array.Empty<string>());

            for (int i = 1; i < this.CurrentItem.SelectedObjects.Count; i++)
            {
                IReadOnlyList<string> allowedValues = PropertyDescriptorMetadata.GetEditableComboBoxItems(this.CurrentItem.SelectedObjects[i]);

                // A further object with no list empties the whole result, as no entry is shared by
                // all objects.
                if (allowedValues == null)
                {
                    return Array.Empty<string>();
                }

                // Iterates backwards so RemoveAt does not shift entries that are still to be
                // checked.
                for (int j = combinedAllowedValues.Count - 1; j >= 0; j--)
                {
                    string allowedValue = combinedAllowedValues[j];

                    if (!allowedValues.Any(a => Equals(a, allowedValue)))
                    {
                        combinedAllowedValues.RemoveAt(j);
                    }
                }
            }

            return combinedAllowedValues;
        }

        /// <summary>
        /// Occurs when the drop down list is closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDropDownClosed(object sender, EventArgs e)
        {
            // Commits only when a different entry was picked; closing with no selection or on the
            // entry selected at opening writes nothing.
            if (this.CurrentComboBox.SelectedIndex < 0 ||
                this.CurrentComboBox.SelectedIndex == this.DropDownOpenIndex.GetValueOrDefault(-1))
            {
                return;
            }

            if (!this.WriteValueToSelectedObjects())
            {
                return;
            }

            this.RefreshPropertyItem();
            this.SelectAll();
        }

        /// <summary>
        /// Occurs when the drop down gets opened.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDropDownOpened(object sender, EventArgs e)
        {
            this.DropDownOpenIndex = this.CurrentComboBox.SelectedIndex;
        }

        /// <summary>
        /// Occurs when the item metadata has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            // Item events can come from another thread; Invoke runs the refresh on the UI thread
            // and blocks the caller until it is done.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        /// <summary>
        /// Occurs when the object value has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyItemObjectValueChangedEventArgs"/> instance containing the event data.</param>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        /// <summary>
        /// Refreshes the item.
        /// </summary>
        private void RefreshPropertyItem()
        {
            // Skipped while WriteValueToSelectedObjects is setting values, so each value change
            // event does not rebuild the list and overwrite the text mid-write.
            if (this.CurrentItem == null || this.IsUpdating)
            {
                return;
            }

            try
            {
                this.IsRefreshingPropertyItem = true;

                this.CurrentValidator = this.CurrentItem.GetValidator();
                this.HasMultipleValues = this.CurrentItem.HasMultipleValues();
                // The snapshot is index-aligned with SelectedObjects and is what SetOriginalValues
                // restores when the placeholder text is committed.
                this.OriginalValues = this.CurrentItem.SelectedObjects.Select(i => i.Value).ToArray();

                this.DropDownItems = this.GetAllowedValues();

                string text = this.HasMultipleValues
                    ? Properties.Resources.MultipleValuesInfo
                    : ConvertToString(this.CurrentItem.SelectedObjects[0].Value);

                if (this.CurrentComboBox != null)
                {
                    this.CurrentComboBox.Text = text;
                }

                // Holds only the shown text, as the single entry of a read-only view.
                this.ReadOnlyDropDownItems = new List<string> { text };
            }
            finally
            {
                this.IsRefreshingPropertyItem = false;
                // Runs after the flag is cleared so the text just set is validated once, even if
                // the refresh threw.
                this.RefreshValidation();
            }
        }

        /// <summary>
        /// Selects all.
        /// </summary>
        private void SelectAll()
        {
            if (this.CurrentComboBox == null)
            {
                return;
            }

            (this.CurrentComboBox.Template.FindName("PART_EditableTextBox", this.CurrentComboBox) as TextBox)?.SelectAll();
        }

        /// <summary>
        /// Sets the original values for all <see cref="CurrentItem"/>s.
        /// </summary>
        private void SetOriginalValues()
        {
            for (int i = 0; i < this.CurrentItem.SelectedObjects.Count; i++)
            {
                this.CurrentItem.SelectedObjects[i].Value = this.OriginalValues[i];
            }
        }

        /// <summary>
        /// Writes the value.
        /// </summary>
        [SuppressMessage("Design", "RCS1159:Use a logging framework.", Justification = "Logging currently not supported.")]
        private bool WriteValueToSelectedObjects()
        {
            // A text change raised by a refresh must never be written back to the objects.
            if (this.IsRefreshingPropertyItem || this.CurrentItem == null || this.CurrentComboBox == null)
            {
                return false;
            }

            try
            {
                this.IsUpdating = true;

                string text = this.CurrentComboBox.Text;
                // Committing the unchanged placeholder puts back the values read at the last
                // refresh instead of writing the placeholder string.
                if (this.HasMultipleValues &&
                    text == Properties.Resources.MultipleValuesInfo)
                {
                    this.SetOriginalValues();
                    return true;
                }

                object transformedValue = text;
                // With no validator the raw text is not converted: transformedValue stays the text
                // and the text is written to every object.
                if ((this.CurrentValidator?.ValidateFromString(text, out transformedValue) ?? ValidationResponse.Success).Type == ValidationStatus.Error)
                {
                    return false;
                }

                // Copies the selection first since setting a value can raise events that change
                // the SelectedObjects collection during the loop.
                foreach (IPropertyItemObject item in this.CurrentItem.SelectedObjects.ToArray())
                {
                    // Objects that already hold the value are skipped so they raise no change
                    // event.
                    if (Equals(item.Value, transformedValue))
                    {
                        continue;
                    }

                    item.Value = transformedValue;
                }

                return true;
            }
            finally
            {
                this.IsUpdating = false;
                this.RefreshValidation();
            }
        }

        /// <summary>
        /// Refreshes the validation.
        /// </summary>
        private void RefreshValidation()
        {
            if (this.CurrentItem == null || this.CurrentComboBox == null)
            {
                this.CurrentValidation = null;
                return;
            }

            // The placeholder is not a real value and is never validated; any other text is.
            if (this.HasMultipleValues &&
                this.CurrentComboBox.Text == Properties.Resources.MultipleValuesInfo)
            {
                this.CurrentValidation = null;
                return;
            }

            this.CurrentValidation = this.CurrentValidator?.ValidateFromString(this.CurrentComboBox.Text, out _) ?? ValidationResponse.Success;
        }
    }
}
