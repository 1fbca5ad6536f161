using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;


namespace BelneVel.Controls.TextBox
{
    /// <summary>
    ///     Base class for validation behaviors like <see cref="RequiredFieldBehavior" />.
    /// </summary>
    public abstract class ValidationBehaviorBase : Behavior<System.Windows.Controls.TextBox>
    {
        /// <summary>
        /// Defaults to true. Any change reruns OnValidate, so derived behaviors re-check when the
        /// value is toggled.
        /// </summary>
        public static readonly DependencyProperty ToggleValidationProperty =
            DependencyProperty.Register("ToggleValidation",
                typeof(bool),
                typeof(ValidationBehaviorBase),
                new PropertyMetadata(true, OnToggleValidationChanged));

        /// <summary>
        /// Shared with derived classes as the rule for the ValidationError they pass to
        /// MarkInvalid.
        /// </summary>
        protected readonly DummyRule darule = new DummyRule();
        /// <summary>
        /// Created at most once per behavior and reused, so repeated checks don't keep adding
        /// bindings.
        /// </summary>
        private BindingExpressionBase dummyBinding;

        protected ValidationBehaviorBase()
        {
        }

        /// <summary>
        ///     Gets or sets the toggle that enables/disables validation.
        /// </summary>
        public bool ToggleValidation
        {
            get => (bool)GetValue(ToggleValidationProperty);
            set => SetValue(ToggleValidationProperty, value);
        }

        /// <summary>
        ///     Gets the <see cref="BindingExpressionBase" /> of the associated TextBox. If no binding is set, a dummy binding is
        ///     created to be able to set error marker.
        /// </summary>
        /// <returns>Returns the <see cref="BindingExpressionBase" /> of the associated TextBox.</returns>
        protected BindingExpressionBase GetBindingExpression()
        {
            // A real Text binding is preferred, so the error marker sits on the value the user
            // edits.
            BindingExpressionBase result = AssociatedObject.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);

            // If the binding expression is null, it does not exist. So create dummy binding to be able to set the error marker.
            if (result == null)
            {
                // If both candidate properties already carry bindings, null is returned and
                // nothing is cached, so the next call tries again.
                if (dummyBinding == null)
                {
                    // The path only needs to produce a binding expression that
                    // Validation.MarkInvalid can attach an error to.
                    var dummyBindingObj = new Binding("DoesNotExist");
                    if (AssociatedObject.GetBindingExpression(FrameworkElement.TagProperty) == null)
                    {
                        dummyBinding = BindingOperations.SetBinding(AssociatedObject,
                                                                    UIElement.SnapsToDevicePixelsProperty,
                                                                    dummyBindingObj);
                        result = dummyBinding;
                    }
                    else if (AssociatedObject.GetBindingExpression(UIElement.BitmapEffectInputProperty) == null)
                    {
                        // Fallback target when the first branch was not taken.
                        dummyBinding = BindingOperations.SetBinding(AssociatedObject, UIElement.BitmapEffectInputProperty,
                                                                    dummyBindingObj);
                        result = dummyBinding;
                    }
                }
                else
                {
                    result = dummyBinding;
                }
            }

            return result;
        }

        /// <summary>
        ///     Hook up events for TextChanged and Loaded
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Runs on every edit. Loaded covers the first check once the box is shown.
            AssociatedObject.TextChanged += OnTextChanged;
            AssociatedObject.Loaded += OnLoaded;
        }

        /// <summary>
        ///     Remove event hooks for TextChanged and Loaded
        /// </summary>
        protected override void OnDetaching()
        {
            // Unhooked so a detached behavior no longer reacts to the box.
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.TextChanged -= OnTextChanged;
            base.OnDetaching();
        }

        /// <summary>
        ///     Execute the Validation when the Toggle-Property has changed
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">Event data</param>
        private static void OnToggleValidationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ValidationBehaviorBase)d).OnValidate();
        }

        /// <summary>
        ///     Execute the validation when loading the Window
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event data</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            OnValidate();
        }

        /// <summary>
        ///     Execute the validation when the text is changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event data</param>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            OnValidate();
        }

        /// <summary>
        ///     Implement this method to validate your textbox.
        /// </summary>
        protected abstract void OnValidate();

        /// <summary>
        ///     Dummy rule for calling markInvalid on validation fail
        /// </summary>
        protected class DummyRule : ValidationRule
        {
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            {
                // Always reports failure. It exists only as the owner of errors marked by hand.
                return new ValidationResult(false, "Error in data");
            }
        }
    }
}
