using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.Properties.Editors
{
    [TemplatePart(Name = "textBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "button", Type = typeof(Button))]
    public class BackupSelectionTextBoxItemEditor : Control, IPropertyItemEditor
    {
        /// <summary>
        /// The read-only properties are set only by RefreshPropertyItem, through their private
        /// keys.
        /// </summary>
        private static readonly DependencyPropertyKey UnitPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Unit), typeof(string), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(null));
        public static DependencyProperty UnitProperty = UnitPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(string), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(null, OnValueChanged));
        private static readonly DependencyPropertyKey StringFormatPropertyKey = DependencyProperty.RegisterReadOnly(nameof(StringFormat), typeof(string), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(null));
        public static DependencyProperty StringFormatProperty = StringFormatPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasMultipleValues), typeof(bool), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(false));
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;
        /// <summary>
        /// Identifies the Watermark dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey WatermarkPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Watermark), typeof(string), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(null));
        public static DependencyProperty WatermarkProperty = WatermarkPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey IsButtonEnabledPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsButtonEnabled), typeof(bool), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(false));
        public static DependencyProperty IsButtonEnabledProperty = IsButtonEnabledPropertyKey.DependencyProperty;
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(BackupSelectionTextBoxItemEditor), new PropertyMetadata(LabelMode.Default));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Initializes the <see cref="BackupSelectionTextBoxItemEditor"/> class.
        /// </summary>
        static BackupSelectionTextBoxItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BackupSelectionTextBoxItemEditor), new FrameworkPropertyMetadata(typeof(BackupSelectionTextBoxItemEditor)));
        }

        /// <inheritdoc />
        public bool MultiSelectionSupport => false;

        /// <inheritdoc />
        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
            // Changes may come from other threads; each handler marshals the refresh to the UI
            // thread with Dispatcher.Invoke.
            this.CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            this.CurrentItem.PropertyChanged += OnItemPropertyChanged;
            this.CurrentItem.MetadataChanged += OnObjectMetadataChanged;

            // The event handlers are attached before the first refresh, so no change made after
            // the refresh is missed.
            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        public void Close()
        {
            // Close can be called without Load, or twice; the second call does nothing.
            if (this.CurrentItem is null)
                return;

            this.CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            this.CurrentItem.PropertyChanged -= OnItemPropertyChanged;
            this.CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            this.CurrentItem = null;
            // An empty list, not null, so Validate can loop over it with no null check.
            this.CurrentValidations = Array.Empty<IPropertyValidation>();
            this.Unit = null;
        }

        /// <summary>
        /// Gets a boolean value that indicates whether the button is enabled.
        /// </summary>
        public bool IsButtonEnabled
        {
            get => (bool)this.GetValue(IsButtonEnabledProperty);
            private set => this.SetValue(IsButtonEnabledPropertyKey, value);
        }

        /// <summary>
        /// Gets the watermark text.
        /// </summary>
        public string Watermark
        {
            get => (string)this.GetValue(WatermarkProperty);
            private set => this.SetValue(WatermarkPropertyKey, value);
        }

        /// <summary>
        /// Gets a value that indicates whether the selected property item has multiple values.
        /// </summary>
        public bool HasMultipleValues
        {
            get => (bool)this.GetValue(HasMultipleValuesProperty);
            private set => this.SetValue(HasMultipleValuesPropertyKey, value);
        }

        /// <summary>
        /// Gets the string format.
        /// </summary>
        public string StringFormat
        {
            get => (string)this.GetValue(StringFormatProperty);
            private set => this.SetValue(StringFormatPropertyKey, value);
        }

        /// <summary>
        /// Gets the unit as string.
        /// </summary>
        public string Unit
        {
            get => (string)this.GetValue(UnitProperty);
            private set => this.SetValue(UnitPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public string Value
        {
            get => (string)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets whether to show label below editor.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)this.GetValue(LabelModeProperty);
            set => this.SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the current property item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether the property item is currently refreshing.
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// Gets or sets whether the update is in progress.
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <summary>
        /// Gets the text box.
        /// </summary>
        private TextBox TextBox { get; set; }

        /// <summary>
        /// Gets the button.
        /// </summary>
        private Button Button { get; set; }

        /// <summary>
        /// Gets the current validations.
        /// </summary>
        private System.Collections.Generic.IList<IPropertyValidation> CurrentValidations { get; set; }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.TextBox = (TextBox)this.GetTemplateChild("textBox");
            this.Button = (Button)this.GetTemplateChild("button");

            // The text box part may be absent, since OnKeyDown checks for null, but the button
            // part is required.
            if (this.Button is null)
                throw new InvalidOperationException("Template part button not found.");

            this.Button.Click += OnButtonClick;
        }

        /// <inheritdoc />
        public string Validate(string value)
        {
            if (this.CurrentItem is null)
                return null;

            // An empty text while several values differ is the untouched multiple-values state, so
            // it passes validation instead of failing conversion.
            if (this.HasMultipleValues && value == string.Empty)
                return null;

            // The text must first convert to the property type; the configured validations only
            // ever see a converted value, never the raw string.
            if (!TryConvertFromString(this.CurrentItem.PropertyType, value, out var realValue))
                return Properties.Resources.InvalidFormat;

            // The first validation that returns a non-empty message wins; later validations are
            // not run.
            foreach (var validation in this.CurrentValidations)
            {
                var result = validation.Validate(realValue);
                if (!string.IsNullOrEmpty(result))
                    return result;
            }

            return null;
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || this.TextBox is null)
                return;

            switch (e.Key)
            {
                case Key.Return:
                    // A text that fails validation is not pushed to the source, and the key stays
                    // unhandled.
                    if (!String.IsNullOrEmpty(this.Validate(this.TextBox.Text)))
                        return;
                    // Enter commits the text box binding at once instead of waiting for focus to
                    // leave.
                    this.TextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                    this.TextBox.SelectAll();
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Escape drops the typed text by reloading it from the binding source.
                    this.TextBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                    this.TextBox.SelectAll();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Tries to convert the given string value to the specified <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type to convert to.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="realValue">The conversion result.</param>
        /// <remarks>
        /// Any conversion errors <see cref="Exception"/>s are ignored.
        /// </remarks>
        /// <returns>true if the conversion succeeded; otherwise, false.</returns>
        private static bool TryConvertFromString(Type type, string value, out object realValue)
        {
            try
            {
                // TypeDescriptor converters parse with the current culture, which matches
                // ConvertToString below, so a displayed value converts back to itself.
                realValue = System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromString(value);
                return true;
            }
            catch (Exception)
            {
                realValue = null;
                return false;
            }
        }

        /// <summary>
        /// Update the selected objects based on the new value in the <see cref="ValueProperty"/>.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (BackupSelectionTextBoxItemEditor)d;
            control.UpdateSelectedObjects();
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.CurrentItem is null)
                return;

            // Only the first selected object's callback runs; this editor does not support
            // multi-selection.
            if (!this.CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.ClickCallbackKey, out var action))
                return;

            ((Action)action)?.Invoke();
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            // Refresh control and update UI to reflect new value.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // Refresh control and update UI to reflect new value.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to IsReadOnly matters here, because it affects whether the button is
            // enabled.
            if (e.PropertyName != nameof(IPropertyItem.IsReadOnly))
                return;
            // Refresh control and update UI to reflect new value.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        private void RefreshPropertyItem()
        {
            // IsUpdating is set while this editor writes to the selected objects; each write can
            // raise ObjectValueChanged, and this check stops a refresh for every object written.
            // The finally block in UpdateSelectedObjects runs one refresh after all the writes.
            if (this.CurrentItem is null || this.IsUpdating)
                return;

            try
            {
                // While this flag is set, UpdateSelectedObjects returns at once, so filling in
                // Value below does not count as an edit.
                this.IsRefreshingPropertyItem = true;
                // The button needs a click callback in the first object's metadata, the callback
                // must not be null, and the item must not be read-only.
                this.IsButtonEnabled = GetButtonEnabledState();
                this.HasMultipleValues = this.CurrentItem.HasMultipleValues();
                // One watermark shows for mixed values; otherwise the first selected object
                // supplies it.
                this.Watermark = this.HasMultipleValues ? Properties.Resources.MultipleValuesInfo : PropertyDescriptorMetadata.GetWatermark(this.CurrentItem.SelectedObjects[0]);
                this.CurrentValidations = this.CurrentItem.GetValidations();

                // A unit is shown only when every selected object reports the same one, and the
                // same holds for the string format below.
                this.Unit = this.CurrentItem.SelectedObjects
                    .Select(o => PropertyDescriptorMetadata.GetUnit(o))
                    .Distinct()
                    .UniqueOrDefault();

                this.StringFormat = this.CurrentItem.SelectedObjects
                    .Select(o => PropertyDescriptorMetadata.GetStringFormat(o))
                    .Distinct()
                    .UniqueOrDefault();

                // SetCurrentValue keeps any binding on Value in place, where SetValue would
                // replace it. The first selected object supplies the shown value.
                this.SetCurrentValue(ValueProperty, this.ConvertToString(this.CurrentItem.SelectedObjects[0].Value));
            }
            finally
            {
                this.IsRefreshingPropertyItem = false;
            }
        }

        private bool GetButtonEnabledState()
        {
            if (this.CurrentItem is null)
                return false;

            if (!this.CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.ClickCallbackKey, out var action))
                return false;

            if (action is null)
                return false;

            return !this.CurrentItem.IsReadOnly;
        }

        private string ConvertToString(object value)
        {
            // A null value shows as empty text, not as a null string.
            if (value is null)
                return string.Empty;

            // The string format is used only for IFormattable values; an empty or missing format
            // falls back to the culture-aware conversion.
            if (!string.IsNullOrEmpty(this.StringFormat) && value is IFormattable formattable)
                return formattable.ToString(this.StringFormat, CultureInfo.CurrentCulture);

            if (value is IConvertible convertible)
                return convertible.ToString(CultureInfo.CurrentCulture);

            return value.ToString();
        }

        /// <summary>
        /// Updates the selected objects based on the current <see cref="Value"/>.
        /// </summary>
        private void UpdateSelectedObjects()
        {
            // Refresh writes Value through SetCurrentValue, which raises OnValueChanged; this
            // guard keeps that echo from being written back to the selected objects.
            if (this.IsRefreshingPropertyItem || this.CurrentItem == null)
                return;
            
            try
            {
                this.IsUpdating = true;
                
                // With several differing values the text box shows an empty text with a watermark;
                // an empty text here means "leave as is", so nothing is written.
                if (this.HasMultipleValues && string.IsNullOrEmpty(this.Value))
                    return;

                if (string.IsNullOrEmpty(this.Validate(this.Value)))
                {
                    // Validate has already converted this same text without error, so the result
                    // of this second conversion is not checked again.
                    TryConvertFromString(this.CurrentItem.PropertyType, this.Value, out var convertedValue);

                    // Only set ObjectValue if validations are successful and text is valid input value.
                    foreach (var selectedObject in this.CurrentItem.SelectedObjects)
                        selectedObject.Value = convertedValue;
                }
            }
            finally
            {
                // The flag is cleared before the refresh, because RefreshPropertyItem returns
                // early while IsUpdating is true. The text then shows the stored value again,
                // formatted, or the old value if the input was rejected.
                this.IsUpdating = false;
                this.RefreshPropertyItem();
            }
        }
    }

    [TemplatePart(Name = "button", Type = typeof(Button))]
    public class ButtonItemEditor : Control, IPropertyItemEditor
    {
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(ButtonItemEditor), new PropertyMetadata(LabelMode.None));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Initializes the <see cref="ButtonItemEditor"/> class.
        /// </summary>
        static ButtonItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonItemEditor), new FrameworkPropertyMetadata(typeof(ButtonItemEditor)));
        }

        /// <inheritdoc />
        public bool MultiSelectionSupport => false;

        /// <inheritdoc />
        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
        }

        /// <inheritdoc />
        public void Close()
        {            
            this.CurrentItem = null;
        }

        /// <summary>
        /// Gets whether to show label below editor.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)this.GetValue(LabelModeProperty);
            set => this.SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets the current property item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // The button part is required; a template without it fails when it is applied.
            var button = (Button)this.GetTemplateChild("button");
            if (button is null)
                throw new InvalidOperationException("Template part button not found.");

            button.Click += OnButtonClick;
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.CurrentItem is null)
                return;

            // The callback comes from the first selected object's metadata, and a null callback is
            // ignored.
            if (!this.CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.ClickCallbackKey, out var action))
                return;

            ((Action)action)?.Invoke();
        }
    }

    /// <summary>
    /// A three-state check box: checked or unchecked when all selected objects agree, and
    /// indeterminate when they differ or no value is a bool.
    /// </summary>
    public class CheckBoxItemEditor : Control, IStylablePropertyItemEditor, IPropertyItemEditor, IPropertyItemEditorValidation, IPropertyItemEditorRefresh
    {
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasMultipleValues), typeof(bool), typeof(CheckBoxItemEditor), new PropertyMetadata(false));
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(bool?), typeof(CheckBoxItemEditor), new PropertyMetadata(null, OnValueChanged));
        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(CheckBoxItemEditor), new PropertyMetadata(LabelMode.Default));
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        private ValidationResponse currentValidation;

        /// <summary>
        /// Initializes the <see cref="CheckBoxItemEditor"/> class.
        /// </summary>
        static CheckBoxItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckBoxItemEditor), new FrameworkPropertyMetadata(typeof(CheckBoxItemEditor)));
        }
        
        /// <inheritdoc />
        public event EventHandler CurrentValidationChanged;

        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(nameof(ViewMode), typeof(PropertyViewMode), typeof(CheckBoxItemEditor), new PropertyMetadata(PropertyViewMode.PropertyGrid));

        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        /// <inheritdoc />
        public bool MultiSelectionSupport => true;

        /// <inheritdoc />
        public void Load(IPropertyItem propertyItem)
        {
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += OnObjectValueChanged;

            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        public void Close()
        {
            if (this.CurrentItem is null)
                return;

            this.CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            this.CurrentItem = null;
            // OriginalValues is null after Close; UpdateSelectedObjects does not reach the restore
            // loop then, because CurrentItem is also null.
            this.OriginalValues = null;
            this.CurrentValidation = null;
            this.CurrentValidator = null;
        }

        /// <inheritdoc />
        public void Refresh()
        {
            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        public ValidationResponse CurrentValidation
        {
            get => this.currentValidation;
            private set
            {
                // Handlers are notified only when the response actually changes.
                if (this.currentValidation == value)
                    return;

                this.currentValidation = value;
                this.CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the selected property item has multiple values.
        /// </summary>
        public bool HasMultipleValues
        {
            get => (bool)this.GetValue(HasMultipleValuesProperty);
            private set => this.SetValue(HasMultipleValuesPropertyKey, value);
        }

        /// <summary>
        /// Gets whether to show label below editor.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)this.GetValue(LabelModeProperty);
            set => this.SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public bool? Value
        {
            get => (bool?)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets or sets the current property item.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// Gets or sets the original values before the update.
        /// </summary>
        private object[] OriginalValues { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether the property item is currently refreshing.
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// Gets or sets whether the update is in progress.
        /// </summary>
        private bool IsUpdating { get; set; }

        /// <summary>
        /// The current property item validator.
        /// </summary>
        private IPropertyItemValidator CurrentValidator { get; set; }

        /// <inheritdoc />
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Leaving the control re-reads the objects, so the shown state matches the stored
            // values even if the last edit was rejected.
            this.RefreshPropertyItem();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (CheckBoxItemEditor)d;
            control.UpdateSelectedObjects();
        }

        /// <summary>
        /// Gets the bool value from the current selected objects.
        /// </summary>
        /// <param name="selectedObjects">The selected objects to get the bool value from.</param>
        /// <returns>
        /// true if all selected objects are true;
        /// false if all selected objects are false;
        /// null if there is no value defined or the value is not the same in multiple selected objects.
        /// </returns>
        private static bool? GetBoolValue(System.Collections.Generic.IReadOnlyList<IPropertyItemObject> selectedObjects)
        {
            // The first bool found sets the expected value; any later object that differs makes
            // the result null, meaning mixed.
            bool? result = null;
            foreach (var propertyItemObject in selectedObjects)
            {
                if (result is null)
                {
                    if (propertyItemObject.Value is bool currentValue)
                        result = currentValue;
                }
                else if (!(propertyItemObject.Value is bool otherValue) || result.Value != otherValue)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Refresh the property item.
        /// </summary>
        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            // Refresh control and update UI to reflect new value.
            this.Dispatcher.Invoke(this.RefreshPropertyItem);
        }

        /// <summary>
        /// Refreshes the whole property item.
        /// </summary>
        private void RefreshPropertyItem()
        {
            // While any wrapped object is invalid, the editor keeps its last shown state instead
            // of reading values from it.
            if (this.CurrentItem is null || this.IsUpdating || this.ContainsInvalidItems())
                return;

            try
            {
                // Do not update object value because the rest of the implementation causes side-effects.
                this.IsRefreshingPropertyItem = true;
                this.CurrentValidator = this.CurrentItem.GetValidator();
                this.HasMultipleValues = this.CurrentItem.HasMultipleValues();
                // This snapshot is taken in the same order as SelectedObjects, and
                // UpdateSelectedObjects relies on that order when it restores values by index.
                this.OriginalValues = this.CurrentItem.SelectedObjects.Select(i => i.Value).ToArray();
                this.SetCurrentValue(ValueProperty, GetBoolValue(this.CurrentItem.SelectedObjects));
            }
            finally
            {
                this.IsRefreshingPropertyItem = false;
                this.RefreshValidation();
            }
        }

        /// <summary>
        /// Refreshes the current validation.
        /// </summary>
        private void RefreshValidation()
        {
            if (this.CurrentItem is null)
            {
                this.CurrentValidation = null;
                return;
            }

            // The mixed (null) state has no single value to validate, so any shown validation is
            // cleared.
            if (!this.Value.HasValue)
            {
                this.CurrentValidation = null;
                return;
            }

            // Validate the current value.
            this.CurrentValidation = this.CurrentValidator?.Validate(this.Value.Value) ?? ValidationResponse.Success;
        }

        /// <summary>
        /// Updates the selected objects based on the current <see cref="Value"/>.
        /// </summary>
        private void UpdateSelectedObjects()
        {
            if (this.IsRefreshingPropertyItem || this.CurrentItem == null)
                return;

            try
            {
                this.IsUpdating = true;
                var selectedObjects = this.CurrentItem.SelectedObjects.ToList();
                // A null Value comes from the user moving the check box to its third state; each
                // object then gets back the value it had at the last refresh.
                if (this.Value == null)
                {
                    // Restore original values.
                    for (var index = 0; this.OriginalValues != null && index < selectedObjects.Count; index++)
                        this.WriteValue(selectedObjects[index], this.OriginalValues[index]);
                }
                else
                {
                    // A value the validator reports as an error is not written to any object;
                    // warnings do not block the write.
                    if ((this.CurrentValidator?.Validate(this.Value.Value) ?? ValidationResponse.Success).Type == ValidationStatus.Error)
                        return;

                    // Only set ObjectValue if validations are successful.
                    foreach (var selectedObject in selectedObjects)
                        this.WriteValue(selectedObject, this.Value.Value);
                }
            }
            finally
            {
                this.IsUpdating = false;
                // Only the validation is refreshed here; a full refresh would reset
                // OriginalValues, and the null state could then no longer restore the mixed
                // values.
                this.RefreshValidation();
            }
        }

        /// <summary>
        /// Write the value to the given property item object value but skip writing the value if it is not modified.
        /// </summary>
        /// <param name="propertyItemObject">The property item object to write the value to.</param>
        /// <param name="value">The value to write.</param>
        private void WriteValue(IPropertyItemObject propertyItemObject, object value)
        {
            // Equal values are skipped so that unchanged objects raise no change events.
            if (Equals(propertyItemObject.Value, value))
                return; // Skip writing the value as it is not modified.

            propertyItemObject.Value = value;
        }

        /// <summary>
        /// Gets whether this item contains invalid objects (wrapper.IsValid == false).
        /// </summary>
        /// <returns>true if this item contains an invalid object and; otherwise, false.</returns>
        private bool ContainsInvalidItems()
        {
            if (this.CurrentItem == null) 
                return false;

            return this.CurrentItem.SelectedObjects
                .Select(i => i.SelectedObject)
                .OfType<TelveVo.Create3D.IWrapper>()
                .Any(wrapper => wrapper.IsValid == false);
        }
    }
}
