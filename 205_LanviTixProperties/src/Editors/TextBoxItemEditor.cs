/*
 * Edits the values of one or more selected property objects as text, in a templated control whose
 * template supplies a TextBox named textBox. Load attaches to the item's value and metadata events
 * and calls RefreshPropertyItem, which on the UI thread reloads the watermark, validator, text
 * extenders, unit, string format and the formatted and plain text, and starts an asynchronous
 * auto-completion lookup. While the box has focus it shows the plain text, otherwise the formatted
 * text. Each edit is revalidated; Return or losing focus parses the text and writes it to every
 * selected object, while Escape restores the stored value. IsUpdating and IsRefreshingPropertyItem
 * keep writes and refreshes from re-entering each other.
 */
namespace LanviTix.Properties.Editors
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using LanviTix.Properties.Editors.MultiExtendable.Extensions;
    using LanviTix.Properties.Validation;

    /// <summary>
    /// A <see cref="PropertyItemEditor"/> that consists of a text box.
    /// </summary>
    [TemplatePart(Name = "textBox", Type = typeof(TextBox))]
    public class TextBoxItemEditor : Control, IStylablePropertyItemEditor, IPropertyItemEditorValidation, IPropertyItemEditorRefresh
    {
        /// <summary>
        /// Identifies the <see cref="FormattedTextValue"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey FormattedTextValuePropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(FormattedTextValue),
                    typeof(string),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="FormattedTextValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormattedTextValueProperty = FormattedTextValuePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="PlainTextValue"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey PlainTextValuePropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(PlainTextValue),
                    typeof(string),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata());

        /// <summary>
        /// Identifies the <see cref="PlainTextValue"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlainTextValueProperty = PlainTextValuePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey LabelModePropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(LabelMode),
                typeof(LabelMode),
                typeof(TextBoxItemEditor),
                new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// Identifies the <see cref="LabelMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="HasMultipleValues"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(HasMultipleValues),
                    typeof(bool),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="HasMultipleValues"/> dependency property.
        /// </summary>
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="Unit"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey UnitPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(Unit),
                    typeof(string),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Unit"/> dependency property.
        /// </summary>
        public static DependencyProperty UnitProperty = UnitPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey StringFormatPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(StringFormat),
                    typeof(string),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        public static DependencyProperty StringFormatProperty = StringFormatPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="Watermark"/> property.
        /// </summary>
        private static readonly DependencyPropertyKey WatermarkPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(Watermark),
                    typeof(string),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Watermark"/> property.
        /// </summary>
        public static DependencyProperty WatermarkProperty = WatermarkPropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="AutoCompletionItems"/> property.
        /// </summary>
        private static readonly DependencyPropertyKey AutoCompletionItemsPropertyKey = DependencyProperty.RegisterReadOnly(
                    nameof(AutoCompletionItems),
                    typeof(IEnumerable<AutoCompletionItem>),
                    typeof(TextBoxItemEditor),
                    new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="AutoCompletionItems"/> property.
        /// </summary>
        public static DependencyProperty AutoCompletionItemsProperty = AutoCompletionItemsPropertyKey.DependencyProperty;

        /// <summary>
        /// The validation of the last validation.
        /// </summary>
        private ValidationResponse currentValidation;

        /// <summary>
        /// Identifies the <see cref="ViewMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(
            nameof(ViewMode),
            typeof(PropertyViewMode),
            typeof(TextBoxItemEditor),
            new PropertyMetadata(PropertyViewMode.PropertyGrid));

        /// <summary>
        /// Initializes static members of the <see cref="TextBoxItemEditor"/> class.
        /// </summary>
        static TextBoxItemEditor() => DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TextBoxItemEditor), new FrameworkPropertyMetadata(typeof(TextBoxItemEditor)));

        /// <summary>
        /// Occurs when the <see cref="CurrentValidation"/> property has changed.
        /// </summary>
        public event EventHandler CurrentValidationChanged;

        /// <summary>
        /// Gets or sets the view mode of a property item.
        /// </summary>
        public PropertyViewMode ViewMode
        {
            get => (PropertyViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        /// <summary>
        /// True: differing values show as empty text with a watermark, and a write assigns one
        /// parsed value to all selected objects.
        /// </summary>
        public bool MultiSelectionSupport => true;

        /// <summary>
        /// Gets the current <see cref="ValidationResponse"/>.
        /// </summary>
        public ValidationResponse CurrentValidation
        {
            get => currentValidation;

            private set
            {
                // An assignment equal to the current response by == returns without raising
                // CurrentValidationChanged.
                if (currentValidation == value)
                {
                    return;
                }

                // Stored before the event is raised so handlers that read CurrentValidation see
                // the new response.
                currentValidation = value;

                // Send a notification about the changed validation
                CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the formatted text value of the property item.
        /// </summary>
        public string FormattedTextValue
        {
            // Value text with StringFormat applied, shown while the text box lacks keyboard focus;
            // empty when the selected values differ.
            get => (string)GetValue(FormattedTextValueProperty);
            private set => SetValue(FormattedTextValuePropertyKey, value);
        }

        /// <summary>
        /// Gets the plain text value of the property item.
        /// </summary>
        public string PlainTextValue
        {
            // Value text without StringFormat, shown while editing; WriteValueToSelectedObjects
            // compares the typed text with it to skip writing an unchanged value.
            get => (string)GetValue(PlainTextValueProperty);
            private set => SetValue(PlainTextValuePropertyKey, value);
        }

        /// <summary>
        /// Gets the source for auto completion.
        /// </summary>
        public IEnumerable<AutoCompletionItem> AutoCompletionItems
        {
            // Filled asynchronously by SetAutoCompletionItems; an empty result is stored as null.
            get => (IEnumerable<AutoCompletionItem>)GetValue(AutoCompletionItemsProperty);
            private set => SetValue(AutoCompletionItemsPropertyKey, value);
        }

        /// <summary>
        /// Gets the watermark of the text box.
        /// </summary>
        public string Watermark
        {
            // Holds the MultipleValuesInfo resource when the selected values differ, otherwise the
            // first object's watermark metadata.
            get => (string)GetValue(WatermarkProperty);
            private set => SetValue(WatermarkPropertyKey, value);
        }

        /// <summary>
        /// Gets the a value indicating whether multiple values are currently selected.
        /// </summary>
        public bool HasMultipleValues
        {
            get => (bool)GetValue(HasMultipleValuesProperty);
            private set => SetValue(HasMultipleValuesPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the display mode of a label.
        /// </summary>
        public LabelMode LabelMode
        {
            get => (LabelMode)GetValue(LabelModeProperty);
            set => SetValue(LabelModePropertyKey, value);
        }

        /// <summary>
        /// Gets the string format.
        /// </summary>
        public string StringFormat
        {
            // Read by ConvertToString, so RefreshPropertyItemInternal sets it before the text
            // values.
            get => (string)GetValue(StringFormatProperty);
            private set => SetValue(StringFormatPropertyKey, value);
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            private set => SetValue(UnitPropertyKey, value);
        }

        /// <summary>
        /// Set by Load and cleared by Close; while null, refresh, write and validation do nothing.
        /// </summary>
        private IPropertyItem CurrentItem { get; set; }

        private bool IsRefreshingPropertyItem { get; set; }

        private bool IsUpdating { get; set; }

        /// <summary>
        /// The template part found in OnApplyTemplate; null until a template is applied or when the
        /// template has no textBox, and then nothing is displayed or written.
        /// </summary>
        private TextBox TextBox { get; set; }

        /// <summary>
        /// False while there is no text box.
        /// </summary>
        private bool IsKeyboardFocusInTextBox => this.TextBox?.IsKeyboardFocusWithin ?? false;

        /// <summary>
        /// Null means every text validates as Success and parsing yields a null target value.
        /// </summary>
        private IPropertyItemValidator CurrentValidator { get; set; }

        /// <summary>
        /// Functions combined by GetTextExtension; refetched on each refresh.
        /// </summary>
        private IList<Func<string, string>> CurrentTextExtenders { get; set; }

        /// <inheritdoc />

        public void Load(IPropertyItem propertyItem)
        {
            // If the template is not applied yet, TextBox is null and OnApplyTemplate refreshes
            // again later; a null propertyItem throws on the next line.
            this.CurrentItem = propertyItem;
            this.CurrentItem.ObjectValueChanged += this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged += this.OnObjectMetadataChanged;
            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        public void Close()
        {
            // Returns quietly when no item is loaded, such as on a second Close.
            if (this.CurrentItem == null)
            {
                return;
            }

            this.CurrentItem.ObjectValueChanged -= this.OnObjectValueChanged;
            this.CurrentItem.MetadataChanged -= this.OnObjectMetadataChanged;

            this.CurrentItem = null;
            this.CurrentValidator = null;
            // With the extenders dropped, GetTextExtension returns null after Close.
            this.CurrentTextExtenders = null;

            this.AutoCompletionItems = null;
            this.Unit = null;
            // Raises CurrentValidationChanged if a response was set; the text values, watermark
            // and string format keep their last values.
            this.CurrentValidation = null;
        }

        /// <inheritdoc />
        public void Refresh() => this.RefreshPropertyItem();

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // GetTemplateChild yields null when the part is missing, which the null check
            // tolerates, while a part of another type makes the cast throw; TextChanged is hooked
            // only here, not in OnTemplateChanged.
            this.TextBox = (TextBox)this.GetTemplateChild("textBox");
            if (this.TextBox != null)
            {
                this.TextBox.TextChanged += this.OnTextBoxTextChanged;
            }

            // Refreshes so the newly found text box receives the current value.
            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
        {
            base.OnTemplateChanged(oldTemplate, newTemplate);
            // Only re-reads the part; the TextChanged subscription comes from OnApplyTemplate.
            this.TextBox = (TextBox)this.GetTemplateChild("textBox");
        }

        /// <summary>
        /// Requests a text extension for the given text in all <see cref="CurrentTextExtenders"/>.
        /// </summary>
        /// <param name="text">The current text.</param>
        /// <returns>A text extension.</returns>
        public string GetTextExtension(string text)
        {
            // Without extenders there is no extension. Otherwise every extender must agree: if two
            // both return "abcdef" for "abc", that is the result, but one returning "abcxyz"
            // yields null. An empty list also yields null.
            if (this.CurrentTextExtenders == null)
            {
                return null;
            }

            bool isFirst = true;
            string result = null;
            foreach (var extender in this.CurrentTextExtenders)
            {
                if (isFirst)
                {
                    result = extender.Invoke(text);
                    isFirst = false;
                }
                else if (extender.Invoke(text) != result)
                {
                    // conflict between extenders. return no extension.
                    return null;
                }
            }

            return result;
        }

        /// <inheritdoc />
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // On entering the editor the formatted text is swapped for the plain one so the raw
            // value is edited; with format F2 the stored 3.14159 shows as 3.14 until focused, in a
            // culture with a period decimal separator. The swap is skipped when both texts match,
            // so the text is not rewritten needlessly.
            if (this.TextBox != null && this.PlainTextValue != this.FormattedTextValue)
            {
                this.TextBox.Text = this.PlainTextValue;
            }

            base.OnPreviewGotKeyboardFocus(e);
        }

        /// <inheritdoc />
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Commits the text, then refreshes even if the write was rejected, so rejected text is
            // replaced by the stored value shown with its format.
            base.OnLostKeyboardFocus(e);

            this.WriteValueToSelectedObjects();
            this.RefreshPropertyItem();
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys already marked handled are ignored, as is every key when there is no text box.
            if (e.Handled || this.TextBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Return:
                    if (!this.WriteValueToSelectedObjects())
                    {
                        // Return is handled in the auto completion, if it is not possible to set the
                        // current values.
                        return;
                    }

                    // After a successful write the refresh shows the stored value and the text is
                    // selected for the next entry.
                    this.RefreshPropertyItem();
                    this.SelectAll();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    // Escape discards the typed text: the refresh rewrites the box with the stored
                    // plain value because focus is still inside.
                    this.RefreshPropertyItem();
                    this.SelectAll();
                    e.Handled = true;
                    break;
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Changes made by a refresh are not validated here because RefreshPropertyItem
            // validates once in its finally block.
            if (!this.IsRefreshingPropertyItem)
            {
                this.RefreshValidation();
            }
        }

        private void OnObjectValueChanged(object sender, PropertyItemObjectValueChangedEventArgs e) => this.RefreshPropertyItem();

        private void OnObjectMetadataChanged(object sender, EventArgs e) => this.RefreshPropertyItem();

        private void RefreshPropertyItem()
        {
            // Returns without an item or during a write or another refresh, and re-runs
            // synchronously on the UI thread through Dispatcher.Invoke when called from another
            // thread.
            if (this.CurrentItem == null || this.IsUpdating || this.IsRefreshingPropertyItem)
            {
                return;
            }

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(this.RefreshPropertyItem));
                return;
            }

            try
            {
                this.IsRefreshingPropertyItem = true;
                this.RefreshPropertyItemInternal();
            }
            finally
            {
                this.IsRefreshingPropertyItem = false;
                // Validation runs after the flag is cleared and even if the refresh throws, so
                // CurrentValidation matches the text just set.
                this.RefreshValidation();
            }
        }

        private void RefreshPropertyItemInternal()
        {
            // Decided by the item's HasMultipleValues extension; when true, the text is empty and
            // auto completion is skipped.
            this.HasMultipleValues = this.CurrentItem.HasMultipleValues();
            this.Watermark = this.HasMultipleValues
                ? Properties.Resources.MultipleValuesInfo
                : PropertyDescriptorMetadata.GetWatermark(this.CurrentItem.SelectedObjects[0]);

            // Refetched on every refresh so metadata changes take effect.
            this.CurrentValidator = this.CurrentItem.GetValidator();
            this.CurrentTextExtenders = this.CurrentItem.GetTextExtenders();

            // Cleared first so items for a previous value or item are not offered while the lookup
            // runs; a null lookup schedules nothing. The item is captured so the callback can tell
            // whether the editor has moved on.
            this.AutoCompletionItems = null;
            if (!this.HasMultipleValues)
            {
                var item = this.CurrentItem;
                _ = PropertyDescriptorMetadata.GetAutoCompletionItems(item.SelectedObjects[0])?
                    .ContinueWith(t => this.SetAutoCompletionItems(t, item));
            }

            // Unit and StringFormat come from the distinct values across all selected objects,
            // reduced by UniqueOrDefault.
            this.Unit = this.CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetUnit(o))
                .Distinct().UniqueOrDefault();
            this.StringFormat = this.CurrentItem.SelectedObjects
                .Select(o => PropertyDescriptorMetadata.GetStringFormat(o))
                .Distinct().UniqueOrDefault();

            // Computed after StringFormat because ConvertToString reads it.
            this.FormattedTextValue = this.HasMultipleValues
                ? string.Empty
                : this.ConvertToString(this.CurrentItem.SelectedObjects[0].Value, true);
            this.PlainTextValue = this.HasMultipleValues
                ? string.Empty
                : this.ConvertToString(this.CurrentItem.SelectedObjects[0].Value, false);

            if (this.TextBox != null)
            {
                // Setting Text here raises TextChanged, which is ignored because
                // IsRefreshingPropertyItem is set.
                this.TextBox.Text = this.IsKeyboardFocusInTextBox ? this.PlainTextValue : this.FormattedTextValue;
            }
        }

        private void SetAutoCompletionItems(Task<IEnumerable<AutoCompletionItem>> task, IPropertyItem item)
        {
            // Results of faulted or unfinished tasks are dropped.
            if (!task.IsCompleted || task.IsFaulted)
            {
                return;
            }

            // Check if the item has changed.
            if (!ReferenceEquals(item, this.CurrentItem))
            {
                // Drops results that arrive after Load or Close has replaced the item this lookup
                // was started for.
                return;
            }

            // Materialized once so the count check and the stored list use the same items; the
            // property is set through the dispatcher because this continuation may run off the UI
            // thread.
            var items = task.Result?.ToList();

            // Prevent an empty auto completion control.
            this.Dispatcher?.BeginInvoke(new Action(() => this.AutoCompletionItems = items == null || items.Count > 0
                ? items
                : null));
        }

        private string ConvertToString(object value, bool withFormat)
        {
            // Null values show as empty text.
            if (value == null)
            {
                return string.Empty;
            }

            // The format applies only to the formatted variant and only to IFormattable values;
            // 1234.5 with N1 becomes 1,234.5 in en-US while the plain text stays 1234.5.
            if (!string.IsNullOrEmpty(this.StringFormat) && value is IFormattable formattable && withFormat)
            {
                return formattable.ToString(this.StringFormat, CultureInfo.CurrentCulture);
            }

            // Otherwise IConvertible values use the current culture and anything else falls back
            // to ToString().
            return value is IConvertible convertible ? convertible.ToString(CultureInfo.CurrentCulture) : value.ToString();
        }

        private bool WriteValueToSelectedObjects()
        {
            // Returns true when the text was accepted, whether or not anything changed, and false
            // when it was rejected or cannot be written; OnKeyDown uses false to leave Return
            // unhandled.
            if (this.IsRefreshingPropertyItem || this.CurrentItem == null || this.TextBox == null)
            {
                return false;
            }

            try
            {
                // Refreshes from the ObjectValueChanged events raised by these writes return early
                // while this is set; callers refresh afterwards.
                this.IsUpdating = true;

                // don't allow empty strings with mixed values.
                if (this.HasMultipleValues && string.IsNullOrEmpty(this.TextBox.Text))
                {
                    return false;
                }

                // Validate the input.
                object targetValue = null;
                // The validator parses the text into targetValue; without one, the response is
                // Success and targetValue stays null.
                ValidationResponse validation = this.CurrentValidator?.ValidateFromString(this.TextBox.Text, out targetValue)
                                                ?? ValidationResponse.Success;

                if (validation.Type == ValidationStatus.Error)
                {
                    return false;
                }

                // Unchanged text counts as success without writing; with mixed values the plain
                // text is empty and empty text was rejected above, so there a write always
                // follows.
                if (this.TextBox.Text == this.PlainTextValue)
                {
                    return true;
                }

                // The array snapshot keeps the loop valid if a write changes the selection; every
                // object gets the same parsed value.
                foreach (var o in this.CurrentItem.SelectedObjects.ToArray())
                {
                    o.Value = targetValue;
                }

                return true;
            }
            finally
            {
                // Reset even on the early returns above.
                this.IsUpdating = false;
            }
        }

        private void RefreshValidation()
        {
            // Without an item or text box there is nothing to validate, so the response is
            // cleared.
            if (this.CurrentItem == null || this.TextBox == null)
            {
                this.CurrentValidation = null;
                return;
            }

            // don't validate empty strings with mixed values.
            if (this.HasMultipleValues && string.IsNullOrEmpty(this.TextBox.Text))
            {
                this.CurrentValidation = null;
                return;
            }

            // Use the plaintext for editing content even if the whole text is selected.
            string text = this.IsKeyboardFocusInTextBox ? this.TextBox.Text : this.PlainTextValue;
            // Only the response is kept, the parsed value is discarded, and a missing validator
            // counts as Success.
            this.CurrentValidation = this.CurrentValidator?.ValidateFromString(text, out object targetValue)
                                     ?? ValidationResponse.Success;
        }

        /// <summary>
        /// Selects the whole text.
        /// </summary>
        private void SelectAll()
        {
            if (this.TextBox == null)
            {
                return;
            }

            // The selection and scroll are grouped in one change block; scrolling to offset 0
            // shows the start of a long value.
            this.TextBox.BeginChange();
            this.TextBox.SelectAll();
            this.TextBox.ScrollToHorizontalOffset(0);
            this.TextBox.EndChange();
        }
    }
}
