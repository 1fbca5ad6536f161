using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace BelneVel.Controls.TextBox
{
    using Validation = System.Windows.Controls.Validation;
    /// <summary>
    ///     This is a TextBox with build-in validation.
    /// </summary>
    public class ValidateTextBox : System.Windows.Controls.TextBox
    {
        /// <summary>
        /// True while the last check returned an error. Also set when no binding exists on
        /// ValidatedText, even though no marker or tooltip is then shown.
        /// </summary>
        public static readonly DependencyProperty HasInvalidTextProperty = DependencyProperty.Register(
            "HasInvalidText", typeof(bool), typeof(ValidateTextBox),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Binds two-way and updates the source on every change. The coerce callback copies each
        /// incoming value into Text, so a source update rewrites the box and the box re-checks it.
        /// </summary>
        public static readonly DependencyProperty ValidatedTextProperty = DependencyProperty.Register(
            "ValidatedText", typeof(string), typeof(ValidateTextBox),
            new FrameworkPropertyMetadata
            {
                BindsTwoWayByDefault = true,
                DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                CoerceValueCallback = ValueCallback
            });

        /// <summary>
        /// Returns null for acceptable text. Any other result is the error, shown as tooltip and as
        /// the error content.
        /// </summary>
        public static readonly DependencyProperty ValidationActionProperty = DependencyProperty.Register(
            "ValidationAction", typeof(Func<string, object>), typeof(ValidateTextBox),
            new UIPropertyMetadata(OnValidationActionChanged));

        /// <summary>
        /// Never evaluated here. It only gives the ValidationError passed to MarkInvalid a rule to
        /// refer to.
        /// </summary>
        private readonly DummyRule darule = new DummyRule();

        /// <summary>
        ///     Indicates whether the current text is invalid
        /// </summary>
        public bool HasInvalidText
        {
            get => (bool)GetValue(HasInvalidTextProperty);
            set => SetValue(HasInvalidTextProperty, value);
        }

        /// <summary>
        ///     The validated text
        /// </summary>
        public string ValidatedText
        {
            get => (string)GetValue(ValidatedTextProperty);
            set => SetValue(ValidatedTextProperty, value);
        }

        /// <summary>
        ///     Callback method to start validation
        /// </summary>
        public Func<string, object> ValidationAction
        {
            get => (Func<string, object>)GetValue(ValidationActionProperty);
            set => SetValue(ValidationActionProperty, value);
        }

        /// <summary>
        ///     Validate again when the validation action has changed
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">Event data</param>
        private static void OnValidationActionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ValidateTextBox).ValidateInput();
        }

        /// <summary>
        ///     Validate and initialize (while loading the form)
        /// </summary>
        /// <param name="e">Data given to event</param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Runs after base so text set in XAML is checked once before any edit.
            ValidateInput();
        }

        /// <summary>
        ///     Restore the originally validated data, when we press escape (while input)
        /// </summary>
        /// <param name="e">Data given to event</param>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape only reverts invalid text, and only when a valid value was seen before.
                // ValidatedText stays null until the first valid check.
                if (HasInvalidText && ValidatedText != null)
                {
                    Text = ValidatedText;
                }
            }
        }

        /// <summary>
        ///     Validate the data when the text has changed
        /// </summary>
        /// <param name="e">Data given to event</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            ValidateInput();
        }


        /// <summary>
        ///     Validate the input and prepare for errors
        /// </summary>
        private void ValidateInput()
        {
            // If not validation action, do nothing
            if (ValidationAction == null)
            {
                return;
            }

            // Execute validation action
            var result = ValidationAction(Text);

            // If there is no error message, remove error marker
            if (result == null)
            {
                ClearValue(FrameworkElement.ToolTipProperty);
                // Only text that passed the check reaches ValidatedText. Invalid input leaves the
                // last valid value in place.
                ValidatedText = Text;
                HasInvalidText = false;
            }
            else
            {
                // If an error message was given, show error marker
                HasInvalidText = true;
                // Without a binding on ValidatedText there is nothing to mark invalid. The check
                // stops after setting HasInvalidText, and no tooltip is shown.
                var bindingExpression = GetBindingExpression(ValidatedTextProperty);
                if (bindingExpression == null)
                {
                    return;
                }

                // Removed again by ClearValue once the text becomes valid.
                ToolTip = result;
                Validation.MarkInvalid(bindingExpression,
                    new ValidationError(darule, bindingExpression, result, null));
            }
        }

        /// <summary>
        ///     Fires every time when the dependency property value changes
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="basevalue">Value which should be set</param>
        /// <returns>Value</returns>
        private static object ValueCallback(DependencyObject d, object basevalue)
        {
            //Set the Dependency property... doesn't check the validity of the value passed...
            d.SetValue(TextProperty, basevalue);
            // Returns the value unchanged. The only effect is that Text now mirrors it.
            return basevalue;
        }

        /// <summary>
        ///     Dynamically create rule to test the validity of the textbox
        /// </summary>
        private class DummyRule : ValidationRule
        {
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                return new ValidationResult(false, "Error in data");
            }
        }
    }
}
