/*
 * A WPF control that edits one property item's value as multi-line text, shared across one or more
 * selected objects. Load subscribes to the item's value and metadata events, and Close detaches
 * them. Those events, template application and focus loss all lead to RefreshPropertyItem. That
 * method recomputes the display properties and the text box content, then reruns validation. Edits
 * go back through WriteValueToSelectedObjects on focus loss or Return; it validates the text and
 * assigns the result to every selected object. The IsRefreshingPropertyItem and IsUpdating flags
 * stop refreshes and writes from re-entering each other.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Landalia.Logging;
using System;
using System.Globalization;

#nullable enable

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// The template's TextBox must be named "textBox" for OnApplyTemplate to find it; without it,
    /// writes return false and validation stays null.
    /// </summary>
    [TemplatePart(Name = "textBox", Type = typeof(TextBox))]
    public class MultiLineTextBoxItemEditor : Control, IPropertyItemEditor, IPropertyItemEditorValidation, IPropertyItemEditorRefresh
    {
        private static readonly DependencyPropertyKey FormattedTextValuePropertyKey = DependencyProperty.RegisterReadOnly(nameof(FormattedTextValue), typeof(string), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata());

        public static readonly DependencyProperty FormattedTextValueProperty = FormattedTextValuePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey PlainTextValuePropertyKey = DependencyProperty.RegisterReadOnly(nameof(PlainTextValue), typeof(string), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata());

        public static readonly DependencyProperty PlainTextValueProperty = PlainTextValuePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(nameof(LabelMode), typeof(LabelMode), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(LabelMode.Default));

        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(nameof(HasMultipleValues), typeof(bool), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(false));

        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey UnitPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Unit), typeof(string), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(null));

        public static DependencyProperty UnitProperty = UnitPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey TextWrappingPropertyKey = DependencyProperty.RegisterReadOnly(nameof(TextWrapping), typeof(TextWrapping), typeof(TextBoxItemEditor), new PropertyMetadata(TextWrapping.NoWrap));

        public static DependencyProperty TextWrappingProperty = TextWrappingPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey StringFormatPropertyKey = DependencyProperty.RegisterReadOnly(nameof(StringFormat), typeof(string), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(null));

        public static DependencyProperty StringFormatProperty = StringFormatPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey WatermarkPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Watermark), typeof(string), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(null));

        public static DependencyProperty WatermarkProperty = WatermarkPropertyKey.DependencyProperty;

        /// <summary>
        /// Changed only through the CurrentValidation setter, so CurrentValidationChanged is raised
        /// whenever it changes.
        /// </summary>
        private ValidationResponse currentValidation;

        private static readonly DependencyPropertyKey HeightToUsePropertyKey = DependencyProperty.RegisterReadOnly(nameof(HeightToUse), typeof(double), typeof(MultiLineTextBoxItemEditor), new PropertyMetadata(0.0));

        public static DependencyProperty HeightToUseProperty = HeightToUsePropertyKey.DependencyProperty;
        public event EventHandler? CurrentValidationChanged;

        /// <summary>
        /// When the selected objects disagree, the editor shows an empty box with the
        /// multiple-values watermark instead of one value.
        /// </summary>
        public bool MultiSelectionSupport => true;

        static MultiLineTextBoxItemEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiLineTextBoxItemEditor), new FrameworkPropertyMetadata(typeof(MultiLineTextBoxItemEditor)));
        }

        /// <summary>
        /// Load must precede Close; the handlers attached here are the ones Close removes.
        /// </summary>
        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            // Wrapping is read once, from the first selected object's metadata; later metadata
            // changes refresh the text but not TextWrapping.
            if(propertyItem.SelectedObjects[0].Metadata.Keys.Contains(PropertyDescriptorMetadata.MultiLineTextBoxConfigKey))
            {
                TextWrapping = (TextWrapping)CurrentItem.SelectedObjects[0].Metadata[PropertyDescriptorMetadata.MultiLineTextBoxConfigKey];
            }
            RefreshPropertyItem();
        }

        public void Close()
        {
            // A repeated Close, or a Close before Load, returns here.
            if (CurrentItem is null) {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;
            CurrentItem = null;
            // Clearing the validator, unit and validation drops bound state from the old item; a
            // non-null validation going to null raises CurrentValidationChanged.
            CurrentValidator = null;
            Unit = null;
            CurrentValidation = null;
        }

        public void Refresh()
        {
            RefreshPropertyItem();
        }

        public ValidationResponse? CurrentValidation
        {
            get => currentValidation;
            private set
            {
                // The event is raised only when the new response differs by ==, so repeated
                // validation with the same result stays quiet.
                if (currentValidation == value) {
                    return;
                }
                currentValidation = value;
                CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string? FormattedTextValue
        {
            get => (string?)GetValue(FormattedTextValueProperty);
            private set => SetValue(FormattedTextValuePropertyKey, value);
        }

        public string? PlainTextValue
        {
            get => (string?)GetValue(PlainTextValueProperty);
            private set => SetValue(PlainTextValuePropertyKey, value);
        }

        public string? Watermark
        {
            get => (string?)GetValue(WatermarkProperty);
            private set => SetValue(WatermarkPropertyKey, value);
        }

        public bool HasMultipleValues
        {
            get => (bool)GetValue(HasMultipleValuesProperty);
            private set => SetValue(HasMultipleValuesPropertyKey, value);
        }

        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        public string? StringFormat
        {
            get => (string?)GetValue(StringFormatProperty);
            private set => SetValue(StringFormatPropertyKey, value);
        }

        public string? Unit
        {
            get => (string?)GetValue(UnitProperty);
            private set => SetValue(UnitPropertyKey, value);
        }

        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            private set => SetValue(TextWrappingPropertyKey, value);
        }

        private IPropertyItem? CurrentItem { get; set; }

        private bool IsRefreshingPropertyItem { get; set; }

        private bool IsUpdating { get; set; }

        private TextBox? TextBox { get; set; }

        /// <summary>
        /// Used to pick which text form to show: plain text while the user is typing in the box,
        /// formatted text otherwise.
        /// </summary>
        private bool IsKeyboardFocusInTextBox => TextBox?.IsKeyboardFocusWithin ?? false;

        private IPropertyItemValidator? CurrentValidator { get; set; }

        /// <summary>
        /// The template can be applied after Load, so the refresh here fills the newly found
        /// TextBox. Before Load, RefreshPropertyItem returns at once because CurrentItem is null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextBox = GetTemplateChild("textBox") as TextBox;
            if (TextBox is not null) {
                TextBox.TextChanged += OnTextBoxTextChanged;
            }

            RefreshPropertyItem();
        }

        /// <summary>
        /// On entry, the formatted display is swapped for the raw value. For example, 3.5 shown as
        /// "3.50" through format "F2" becomes "3.5" for editing.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (PlainTextValue != FormattedTextValue) {
                TextBox.Text = PlainTextValue;
            }
            base.OnPreviewGotKeyboardFocus(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // The refresh below runs even when nothing was written, so the box goes back to the
            // formatted form.
            WriteValueToSelectedObjects();
            // to refresh if not changed but displayed value changed
            RefreshPropertyItem();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || TextBox is null) {
                return;
            }

            // Return commits the edit and selects all the text. Escape drops the edit by reloading
            // from the item. Any other key is left unhandled.
            switch (e.Key) {
                case Key.Return:
                    // If the write is refused, for example by a validation error, the key stays
                    // unhandled and the typed text stays in place.
                    if (!WriteValueToSelectedObjects()) {
                        return;
                    }
                    RefreshPropertyItem();
                    SelectAll();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    RefreshPropertyItem();
                    SelectAll();
                    e.Handled = true;
                    break;
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting the text during a refresh also raises TextChanged; the refresh runs
            // validation once in its finally block instead.
            if (!IsRefreshingPropertyItem) {
                RefreshValidation();
            }
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e)
        {
            RefreshPropertyItem();
        }

        private void OnObjectMetadataChanged(object sender, EventArgs e)
        {
            RefreshPropertyItem();
        }

        private void RefreshPropertyItem()
        {
            // IsUpdating stops a value-changed event raised by our own write from overwriting the
            // box in the middle of the write.
            if (CurrentItem is null || IsUpdating || IsRefreshingPropertyItem) {
                return;
            }

            // Item events can arrive on other threads. The refresh is run synchronously on the UI
            // thread, where dependency properties and the TextBox may be touched.
            if (!Dispatcher.CheckAccess()) {
                Dispatcher.Invoke(RefreshPropertyItem);
                return;
            }

            try
            {
                IsRefreshingPropertyItem = true;
                RefreshPropertyItemInternal();
            }
            finally
            {
                // The flag is cleared before validation runs, and validation runs even if the
                // refresh threw, so CurrentValidation matches the box.
                IsRefreshingPropertyItem = false;
                RefreshValidation();
            }
        }

        private void RefreshPropertyItemInternal()
        {
            HasMultipleValues = CurrentItem!.HasMultipleValues();
            // The watermark tells the user the values differ; otherwise it is the first object's
            // own watermark.
            Watermark = HasMultipleValues ? Properties.Resources.MultipleValuesInfo : PropertyDescriptorMetadata.GetWatermark(CurrentItem.SelectedObjects[0]);
            CurrentValidator = CurrentItem.GetValidator();

            // Distinct collapses equal units and formats across the selection before
            // UniqueOrDefault reduces them to one value.
            Unit = CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetUnit(o)).Distinct().UniqueOrDefault();
            StringFormat = CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetStringFormat(o)).Distinct().UniqueOrDefault();

            // Both forms are kept, so focus changes can switch text without recomputing. With
            // multiple values both are empty, which leaves the watermark visible.
            FormattedTextValue = HasMultipleValues ? string.Empty : ConvertToString(CurrentItem.SelectedObjects[0].Value, true);
            PlainTextValue = HasMultipleValues ? string.Empty : ConvertToString(CurrentItem.SelectedObjects[0].Value, false);
            HeightToUse = GetHeightToUse();
            if (TextBox is not null) {
                TextBox.Text = IsKeyboardFocusInTextBox ? PlainTextValue : FormattedTextValue;
            }
        }

        /// <summary>
        /// Null gives "". The format is applied only when withFormat is set, StringFormat is
        /// non-empty and the value is IFormattable. IConvertible values use the current culture.
        /// Anything else falls back to ToString.
        /// </summary>
        private string ConvertToString(object? value, bool withFormat)
        {
            if (value is null) {
                return string.Empty;
            }

            if (!string.IsNullOrEmpty(StringFormat) && value is IFormattable formattable && withFormat) {
                return formattable.ToString(StringFormat, CultureInfo.CurrentCulture);
            }

            if (value is IConvertible convertible) {
                return convertible.ToString(CultureInfo.CurrentCulture);
            }

            return value.ToString()!;
        }

        /// <summary>
        /// Returns false when nothing may be written: during a refresh, with no item or TextBox,
        /// for an empty multi-selection, or on a validation error. Returns true when the text is
        /// unchanged or was written.
        /// </summary>
        private bool WriteValueToSelectedObjects()
        {
            if (IsRefreshingPropertyItem || CurrentItem is null || TextBox is null) {
                return false;
            }

            try
            {
                IsUpdating = true;

                // Special case: 
                // An empty multiselection does nothing, since we are not able to apply and empty string
                if (HasMultipleValues && string.IsNullOrEmpty(TextBox.Text)) {
                    return false;
                }

                // The validator can replace this with a parsed value; the text is written only if
                // validation passes.
                object? value = TextBox.Text;
                // Without a validator the text passes and is written as typed.
                if ((CurrentValidator?.ValidateFromString(TextBox.Text, out value) ?? ValidationResponse.Success).Type == ValidationStatus.Error) {
                    return false;
                }

                // Text equal to the plain value is a no-op, so leaving focus without editing
                // writes nothing to the objects.
                if(TextBox.Text == PlainTextValue)
                {
                    return true;
                }
                
                // ToArray takes a snapshot, so changes to SelectedObjects during the assignments
                // don't disturb the loop.
                foreach (var item in CurrentItem.SelectedObjects.ToArray()) {
                    item.Value = value;
                }

                return true;
            }
            finally
            {
                IsUpdating = false;
            }
        }

        /// <summary>
        /// Uses the same rules as WriteValueToSelectedObjects. The result is null when there is
        /// nothing to check, or for an empty multi-selection, which is not written. Otherwise it is
        /// the validator's verdict, or Success without a validator.
        /// </summary>
        private void RefreshValidation()
        {
            if (CurrentItem is null || TextBox is null) {
                CurrentValidation = null;
            }
            else {
                // Special case: 
                // An empty multiselection does nothing, since we are not able to apply and empty string
                if (HasMultipleValues && string.IsNullOrEmpty(TextBox.Text)) {
                    CurrentValidation = null;
                }
                else {
                    CurrentValidation = CurrentValidator?.ValidateFromString(TextBox.Text, out object? _) ?? ValidationResponse.Success;
                }
            }
        }

        private void SelectAll()
        {
            if(TextBox is null)
            {
                return;
            }
            // BeginChange and EndChange group the selection and scroll into one change; scrolling
            // to offset 0 shows the start of the text.
            TextBox.BeginChange();
            TextBox.SelectAll();
            TextBox.ScrollToHorizontalOffset(0);
            TextBox.EndChange();
        }
        /// <summary>
        /// The height is 21 per configured line, so a LineCount of 3 gives 63. The fallback is 84,
        /// the same as four lines.
        /// </summary>
        private double GetHeightToUse()
        {
            if (CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.LineCountKey, out object? lineCount) && lineCount is int)
            {
                int tmp = (int)lineCount;
                return tmp*21;
            }
            return 84;
        }

        public double HeightToUse
        {
            get => (double)GetValue(HeightToUseProperty);
            private set => SetValue(HeightToUsePropertyKey, value);
        }
    }
}
