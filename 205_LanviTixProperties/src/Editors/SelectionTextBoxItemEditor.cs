/*
 * A WPF property-grid editor that shows one property of the selected objects as text and writes
 * typed text back to every selected object. Text is formatted while the text box is unfocused and
 * plain while it is being edited. Load subscribes to the item's value and metadata changes, and
 * every change leads to RefreshPropertyItem, which runs on the UI thread and re-reads the value,
 * unit, format, watermark and validator. Enter or leaving the text box validates and commits the
 * text, and Escape discards it. The IsRefreshingPropertyItem and IsUpdating flags keep refreshes
 * and writes from re-entering each other, and a template button runs a click callback kept in the
 * first selected object's metadata.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using LanviTix.Properties.Properties;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Editors
{
    /// <summary>
    /// The template must also supply a Button named by ButtonTagName: OnApplyTemplate throws
    /// without it, while a missing text box is allowed.
    /// </summary>
    [TemplatePart(Name = TextBoxTagName, Type = typeof(TextBox))]
    public class SelectionTextBoxItemEditor: Control, IPropertyItemEditor, IPropertyItemEditorValidation, IPropertyItemEditorRefresh
    {
        #region constants

        private const string TextBoxTagName = "textBox";
        private const string ButtonTagName = "button";

        #endregion

        #region private dependency properties

        /// <summary>
        /// Holds the value with StringFormat applied; it is shown whenever keyboard focus is
        /// outside the text box.
        /// </summary>
        private static readonly DependencyPropertyKey FormattedTextValuePropertyKey = DependencyProperty.RegisterReadOnly(
            "FormattedTextValue",
            typeof(string),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(default(string)));
		
        /// <summary>
        /// Holds the value without StringFormat; it is shown while editing and is the baseline
        /// WriteValueToSelectedObjects compares against to detect an edit.
        /// </summary>
        private static readonly DependencyPropertyKey PlainTextValuePropertyKey = DependencyProperty.RegisterReadOnly(
			"PlainTextValue",
			typeof(string),
			typeof(SelectionTextBoxItemEditor),
			new PropertyMetadata(default(string)));

		/// <summary>
		/// Registered read-only, so bindings and styles cannot set it, but the public LabelMode
		/// setter still writes it through the key.
		/// </summary>
		private static readonly DependencyPropertyKey LabelModePropertyKey = DependencyProperty.RegisterReadOnly(
            "LabelMode",
            typeof(LabelMode),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(LabelMode.Default));

        /// <summary>
        /// True when the selected objects hold differing values; the text is then blank and the
        /// watermark shows the multiple-values notice.
        /// </summary>
        private static readonly DependencyPropertyKey HasMultipleValuesPropertyKey = DependencyProperty.RegisterReadOnly(
            "HasMultipleValues",
            typeof(bool),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(false));

        private static readonly DependencyPropertyKey UnitPropertyKey = DependencyProperty.RegisterReadOnly(
            "Unit",
            typeof(string),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(null));

        /// <summary>
        /// Format string passed to IFormattable.ToString when FormattedTextValue is built.
        /// </summary>
        private static readonly DependencyPropertyKey StringFormatPropertyKey = DependencyProperty.RegisterReadOnly(
            "StringFormat",
            typeof(string),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(null));

        private static readonly DependencyPropertyKey WatermarkPropertyKey = DependencyProperty.RegisterReadOnly(
            "Watermark",
            typeof(string),
            typeof(SelectionTextBoxItemEditor),
            new PropertyMetadata(null));

        #endregion

        #region public dependency properties
        // ReSharper disable MemberCanBePrivate.Global
        // ReSharper disable UnusedMember.Global
        public static readonly DependencyProperty FormattedTextValueProperty = FormattedTextValuePropertyKey.DependencyProperty;
        public static readonly DependencyProperty PlainTextValueProperty = PlainTextValuePropertyKey.DependencyProperty;
        public static readonly DependencyProperty LabelModeProperty = LabelModePropertyKey.DependencyProperty;
        public static DependencyProperty HasMultipleValuesProperty = HasMultipleValuesPropertyKey.DependencyProperty;
        public static DependencyProperty UnitProperty = UnitPropertyKey.DependencyProperty;
        public static DependencyProperty StringFormatProperty = StringFormatPropertyKey.DependencyProperty;
        public static DependencyProperty WatermarkProperty = WatermarkPropertyKey.DependencyProperty;
        // ReSharper restore MemberCanBePrivate.Global
        // ReSharper restore UnusedMember.Global
        #endregion

        #region private properties
        
        private ValidationResponse currentValidation;
        #endregion

        #region constructor and static constructor

        static SelectionTextBoxItemEditor()
        {
            // Points the default style key at this type, so the theme style defined for
            // SelectionTextBoxItemEditor supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SelectionTextBoxItemEditor), new FrameworkPropertyMetadata(typeof(SelectionTextBoxItemEditor)));
        }

        #endregion

        #region public methods

        /// <summary>
        /// Raised only when CurrentValidation is assigned a value different from the one it holds.
        /// </summary>
        public event EventHandler CurrentValidationChanged;

        public bool MultiSelectionSupport => false;

        /// <summary>
        /// propertyItem is dereferenced at once, so it must not be null. Pair each Load with Close,
        /// which removes these two handlers.
        /// </summary>
        public void Load(IPropertyItem propertyItem)
        {
            CurrentItem = propertyItem;
            CurrentItem.ObjectValueChanged += OnObjectValueChanged;
            CurrentItem.MetadataChanged += OnObjectMetadataChanged;
            RefreshPropertyItem();
        }

        /// <summary>
        /// Returns early when nothing is loaded, so a repeated Close does nothing. Clearing
        /// CurrentValidation raises CurrentValidationChanged if a result was set.
        /// </summary>
        public void Close()
        {
            if (CurrentItem == null)
            {
                return;
            }

            CurrentItem.ObjectValueChanged -= OnObjectValueChanged;
            CurrentItem.MetadataChanged -= OnObjectMetadataChanged;

            CurrentItem = null;
            CurrentValidator = null;
            Unit = null;
            CurrentValidation = null;
        }

        public void Refresh()
        {
            RefreshPropertyItem();
        }
        #endregion

        #region public properties

        public ValidationResponse CurrentValidation
        {
            get => currentValidation;
            private set
            {
                if (currentValidation == value)
                {
                    return;
                }

                currentValidation = value;
                CurrentValidationChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string FormattedTextValue
        {
            get => (string)GetValue(FormattedTextValueProperty);
            private set => SetValue(FormattedTextValuePropertyKey, value);
        }

        public string PlainTextValue
        {
            get => (string)GetValue(PlainTextValueProperty);
            private set => SetValue(PlainTextValuePropertyKey, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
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

        public string StringFormat
        {
            get => (string)GetValue(StringFormatProperty);
            private set => SetValue(StringFormatPropertyKey, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            private set => SetValue(UnitPropertyKey, value);
        }
        #endregion

        #region overrides

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The text box is optional; without it key handling, writes and validation have
            // nothing to act on.
            if ((this.TextBox = GetTemplateChild(TextBoxTagName) as TextBox) != null)
            {
                TextBox.TextChanged += OnTextBoxTextChanged;
                TextBox.LostKeyboardFocus += OnTextBoxLostKeyboardFocus;
                TextBox.PreviewGotKeyboardFocus += OnTextBoxPreviewGotKeyboardFocus;
            }

            if ((this.Button = GetTemplateChild(ButtonTagName) as Button) == null)
            {
                throw new InvalidOperationException($"Template part {ButtonTagName} not found.");
            }
            Button.Click += OnButtonClick;

            // Refreshes again because Load can run before the template exists, and only now can
            // the text box receive the current text.
            RefreshPropertyItem();
        }

        /// <summary>
        /// Is invoked whenever an unhandled <see cref="E:System.Windows.Input.Keyboard.KeyDown" /> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled || TextBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Return:
                    // A rejected write returns without marking the key handled, so the typed text
                    // stays for correction. Rejection comes from a validation error, empty text
                    // with mixed values, or a running refresh.
                    if (WriteValueToSelectedObjects() == false)
                    {
                        return;
                    }
                    RefreshPropertyItem();
                    SelectAll();
                    e.Handled = true;
                    break;

                case Key.Escape:
                    // Re-reading the stored value overwrites the typed text, discarding the edit.
                    // Validation is recomputed in the same step.
                    RefreshPropertyItem();
                    SelectAll();
                    e.Handled = true;
                    break;
            }
        }

        private void OnTextBoxPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When the text box gains focus, formatted text is swapped for the plain value so the
            // raw number is edited. For example, 12.5 with format "F2" shows "12.50" and becomes
            // "12.5". Setting Text here fires TextChanged, which revalidates.
            if (this.PlainTextValue != this.FormattedTextValue)
            {
                this.TextBox.Text = this.PlainTextValue;
            }
            OnPreviewGotKeyboardFocus(e);
        }
        #endregion

        #region event handling   

        private void OnTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The button handler sets this flag while its callback runs, so focus leaving the text
            // box during the callback does not write the text.
            if (IsRefreshingPropertyItem)
            {
                return;
            }
            
            // The result is ignored: the refresh that follows always reloads the stored value.
            // Text that failed validation therefore reverts when focus leaves.
            WriteValueToSelectedObjects();
            RefreshPropertyItem();
        }
        
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {   
            if (CurrentItem == null)
            {
                return;
            }

            // Only the first selected object's metadata is consulted, so SelectedObjects must not
            // be empty here.
            if (CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.ClickCallbackKey, out var callback) == false)
            {
                return;
            }

            try
            {
                // Value and metadata changes caused by the callback are not applied one at a time
                // while the flag is set; the finally block then refreshes once and selects the
                // text.
                IsRefreshingPropertyItem = true;
                // A stored value that is not an Action makes this cast throw. A stored null casts
                // fine and is skipped by the null-conditional call.
                var action = (Action)callback;
                action?.Invoke();
            }
            finally
            {
                IsRefreshingPropertyItem = false;
                RefreshPropertyItem();
                SelectAll();
            }
        }

        private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Validates each user keystroke. Text set during a refresh is skipped here because the
            // refresh validates once in its own finally block.
            if (IsRefreshingPropertyItem == false)
            {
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
            // IsUpdating skips the value-changed events raised by this editor's own writes, so the
            // text box is not reset partway through the write loop.
            if (CurrentItem == null || IsUpdating || IsRefreshingPropertyItem)
            {
                return;
            }

            if (!Dispatcher.CheckAccess())
            {
                // Re-enters synchronously on the UI thread, where the guards above are checked
                // again.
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
                IsRefreshingPropertyItem = false;
                // Runs in finally, so validation matches the displayed text even if reading the
                // item throws.
                RefreshValidation();
            }
        }

        private void RefreshPropertyItemInternal()
        {
            HasMultipleValues = CurrentItem.HasMultipleValues();

            if (Button != null)
            {
                Button.IsEnabled = GetButtonEnabledState();
            }

            // Without mixed values, the watermark comes from the first selected object only.
            Watermark = HasMultipleValues ? Properties.Resources.MultipleValuesInfo : PropertyDescriptorMetadata.GetWatermark(CurrentItem.SelectedObjects[0]);
            CurrentValidator = CurrentItem.GetValidator();
            Unit = CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetUnit(o)).Distinct().UniqueOrDefault();
            StringFormat = CurrentItem.SelectedObjects.Select(o => PropertyDescriptorMetadata.GetStringFormat(o)).Distinct().UniqueOrDefault();
            // With mixed values both texts are empty, so the text box is blank and the watermark
            // shows the multiple-values notice.
            FormattedTextValue = HasMultipleValues ? string.Empty : ConvertToString(CurrentItem.SelectedObjects[0].Value, true);
			PlainTextValue = HasMultipleValues ? string.Empty : ConvertToString(CurrentItem.SelectedObjects[0].Value, false);

			if (TextBox != null)
            {
                // Keeps the plain text while the user is typing, so a refresh during editing does
                // not replace it with the formatted form.
                TextBox.Text = IsKeyboardFocusInTextBox ? PlainTextValue : FormattedTextValue;
            }
        }

        /// <summary>
        /// The button is enabled only when the first object has a non-null click callback and the
        /// item is not read-only.
        /// </summary>
        private bool GetButtonEnabledState()
        {
            if (CurrentItem == null)
            {
                return false;
            }
            if (CurrentItem.SelectedObjects[0].Metadata.TryGetValue(PropertyDescriptorMetadata.ClickCallbackKey, out var callback) == false
                || callback == null)
            {
                return false;
            }

            return CurrentItem.IsReadOnly == false;
        }

        /// <summary>
        /// Worked example: 3.14159 with StringFormat "F2" gives "3.14" when withFormat is true,
        /// using the current culture's separator, and "3.14159" through IConvertible when it is
        /// false. Null gives an empty string, and other non-convertible values use ToString().
        /// </summary>
        private string ConvertToString(object value, bool withFormat)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(StringFormat) == false
                && value is IFormattable formatible && withFormat)
            {
                return formatible.ToString(StringFormat, System.Globalization.CultureInfo.CurrentCulture);
            }
            return value is IConvertible convertible ? convertible.ToString(System.Globalization.CultureInfo.CurrentCulture) : value.ToString();
        }

        /// <summary>
        /// Returns false when nothing may be written or validation reports an error. Returns true
        /// when the text is unchanged or has been written to every object.
        /// </summary>
        private bool WriteValueToSelectedObjects()
        {
            if (IsRefreshingPropertyItem || CurrentItem == null || TextBox == null)
            {
                return false;
            }
            
            try
            {
                IsUpdating = true;

                // Empty text over mixed values means the user left it untouched, so each object
                // keeps its own value.
                if (HasMultipleValues && string.IsNullOrEmpty(TextBox.Text))
                {
                    return false;
                }

                object value = TextBox.Text;
                // With no validator, the typed text is written as is to every object.
                if (CurrentValidator != null && CurrentValidator.ValidateFromString(TextBox.Text, out value).Type == ValidationStatus.Error)
                {
                    return false;
                }

                // Unchanged text writes nothing but still counts as success, so Enter refreshes
                // and selects the text as usual.
                if (TextBox.Text == this.PlainTextValue)
                {
                    return true;
                }

                // Iterates a copy, so the loop does not enumerate the live collection while values
                // are assigned.
                foreach (var item in CurrentItem.SelectedObjects.ToArray())
                {
                    item.Value = value;
                }
                return true;
            }
            finally
            {
                // Cleared in finally, so refreshes resume even if a value setter throws.
                IsUpdating = false;
            }
        }
        #endregion

        #region private methods

        private void RefreshValidation()
        {
            if (CurrentItem == null || TextBox == null)
            {
                CurrentValidation = null;
                return;
            }


            // Empty text over mixed values is the untouched state, so it carries no validation
            // result instead of an error.
            if (HasMultipleValues && string.IsNullOrEmpty(TextBox.Text))
            {
                CurrentValidation = null;
                return;
            }
            
            // Without a validator any text counts as success; the parsed value is discarded here
            // because only the status matters.
            CurrentValidation = CurrentValidator != null ? CurrentValidator.ValidateFromString(TextBox.Text, out var _) : ValidationResponse.Success;
        }

        private void SelectAll()
        {
            if (TextBox == null)
            {
                return;
            }

            // Focuses the text box, selects its whole text and scrolls back to the start so a long
            // value shows its beginning. BeginChange and EndChange group these changes into one.
            TextBox.Focus();
            TextBox.BeginChange();
            TextBox.SelectAll();
            TextBox.ScrollToHorizontalOffset(0);
            TextBox.EndChange();
        }

        private IPropertyItem CurrentItem { get; set; }

        /// <summary>
        /// True while the editor pushes the item's state into itself or while the click callback
        /// runs; writes and nested refreshes are suppressed meanwhile.
        /// </summary>
        private bool IsRefreshingPropertyItem { get; set; }

        /// <summary>
        /// True while typed text is being written to the selected objects.
        /// </summary>
        private bool IsUpdating { get; set; }

        private TextBox TextBox { get; set; }

        private Button Button { get; set; }

        private bool IsKeyboardFocusInTextBox => TextBox?.IsKeyboardFocusWithin ?? false;

        private IPropertyItemValidator CurrentValidator { get; set; }
        #endregion
    }
}
