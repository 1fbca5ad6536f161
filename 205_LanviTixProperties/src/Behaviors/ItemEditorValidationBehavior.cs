namespace LanviTix.Properties.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Data;
    using ValidationRule = System.Windows.Controls.ValidationRule;

    /// <summary>
    /// Validates the item editor.
    /// </summary>
    internal class ItemEditorValidationBehavior : Behavior<Control>
    {
        /// <summary>
        /// The item editor property
        /// </summary>
        public static readonly DependencyProperty ItemEditorProperty = DependencyProperty.Register(
            "ItemEditor",
            typeof(Control),
            typeof(ItemEditorValidationBehavior),
            new PropertyMetadata(null, (d, _) => ((ItemEditorValidationBehavior)d).RefreshAssociatedEditor()));

        /// <summary>
        /// The binding expression used to show a validation error in the editor (trick)
        /// </summary>
        private BindingExpressionBase dummyBinding;

        /// <summary>
        /// Gets or sets the item editor.
        /// </summary>
        /// <value>
        /// The item editor.
        /// </value>
        public Control ItemEditor
        {
            get { return (Control)GetValue(ItemEditorProperty); }
            set { SetValue(ItemEditorProperty, value); }
        }

        /// <summary>
        /// Gets the <see cref="IPropertyItemEditorValidation"/> associated with the item editor.
        /// </summary>
        /// <value>
        /// The validation item editor.
        /// </value>
        public IPropertyItemEditorValidation AssociatedEditorValidation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is attached.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is attached; otherwise, <c>false</c>.
        /// </value>
        public bool IsAttached { get; private set; }

        /// <summary>
        /// Gets or sets the error template to use for validation errors.
        /// </summary>
        /// <value>
        /// The error template.
        /// </value>
        public ControlTemplate ErrorTemplate { get; set; }

        /// <summary>
        /// Gets or sets the warning template to use for validation warnings.
        /// </summary>
        /// <value>
        /// The warning template.
        /// </value>
        public ControlTemplate WarningTemplate { get; set; }

        /// <summary>
        /// Called after the behavior is attached to an <see cref="Behavior.AssociatedObject" />.
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.Loaded += this.OnLoaded;
            this.AssociatedObject.IsVisibleChanged += this.OnIsVisibleChanged;
            this.AssociatedObject.IsKeyboardFocusWithinChanged += this.OnIsKeyboardFocusWithinChanged;

            this.IsAttached = true;

            this.RefreshAssociatedEditor();
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.Loaded -= this.OnLoaded;
            this.AssociatedObject.IsVisibleChanged -= this.OnIsVisibleChanged;
            this.AssociatedObject.IsKeyboardFocusWithinChanged -= this.OnIsKeyboardFocusWithinChanged;

            // Cleared before the refresh so that it drops the subscription and removes any shown
            // error while AssociatedObject is still set.
            this.IsAttached = false;

            this.RefreshAssociatedEditor();
        }

        /// <summary>
        /// Refreshes the validation status and error templates of the editor.
        /// </summary>
        protected void RefreshValidation()
        {
            // With no validating editor the state counts as success, which clears any shown error.
            var validation = this.AssociatedEditorValidation?.CurrentValidation ?? ValidationResponse.Success;
            this.SetValidationBindingError(validation);
        }

        /// <summary>
        /// Refreshes the <see cref="AssociatedEditorValidation"/> property.
        /// </summary>
        private void RefreshAssociatedEditor()
        {
            // Unsubscribe from the previous editor first so that a replaced editor no longer
            // triggers refreshes.
            if (this.AssociatedEditorValidation != null)
            {
                this.AssociatedEditorValidation.CurrentValidationChanged -= this.OnCurrentValidationChanged;
                this.AssociatedEditorValidation = null;
            }

            if (this.IsAttached && this.AssociatedObject != null)
            {
                // An ItemEditor that does not implement IPropertyItemEditorValidation leaves this
                // null, which is treated as success.
                this.AssociatedEditorValidation = this.AssociatedObject != null ? this.ItemEditor as IPropertyItemEditorValidation : null;
                if (this.AssociatedEditorValidation != null)
                {
                    this.AssociatedEditorValidation.CurrentValidationChanged += this.OnCurrentValidationChanged;
                }
            }

            this.RefreshValidation();
        }

        private void OnIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.RefreshValidation();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.RefreshValidation();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.RefreshValidation();
        }

        private void OnCurrentValidationChanged(object sender, EventArgs e)
        {
            this.RefreshValidation();
        }

        private void SetValidationBindingError(ValidationResponse validation)
        {
            if (this.AssociatedObject == null)
            {
                return;
            }

            // Reset first so a stale message is not left behind when the new state is success or
            // hidden.
            AutomationProperties.SetHelpText(this.AssociatedObject, string.Empty);

            // remove validation errors 
            if (this.dummyBinding != null)
            {
                // Only one marked error exists at a time; the old one is removed before any new
                // one is added.
                Validation.ClearInvalid(this.dummyBinding);
                BindingOperations.ClearBinding(this.AssociatedObject, UIElement.BitmapEffectInputProperty);
                this.dummyBinding = null;
            }

            // as a validation error (including warning) would result in an error template being applied, we do not want to apply an error in the first place if there is no error
            if (validation.Type == ValidationStatus.Success || !this.AssociatedObject.IsVisible)
            {
                // A hidden editor shows nothing. IsVisibleChanged calls back here when it becomes
                // visible.
                return;
            }

            // add validation error with help message
            this.dummyBinding = BindingOperations.SetBinding(
                this.AssociatedObject,
                UIElement.BitmapEffectInputProperty,
                new Binding("DummyValidationBinding"));

            // set validation error template + message
            this.RefreshErrorTemplate(validation.Type == ValidationStatus.Warning);

            // This rule always fails with the response message. It serves only as the rule carried
            // by the ValidationError.
            var rule = new ItemEditorValidationRule(validation);
            Validation.MarkInvalid(this.dummyBinding, new ValidationError(rule, this.dummyBinding, rule.Validation, null));

            // set error message to display in tooltip + for accessibility purposes
            var message = validation.Type == ValidationStatus.Error
                ? validation.Message
                : "WARNING: " + validation.Message;
            AutomationProperties.SetHelpText(this.AssociatedObject, message);
        }

        private void RefreshErrorTemplate(bool isWarning)
        {
            var requiredTemplate = isWarning ? this.WarningTemplate : this.ErrorTemplate;
            if (Validation.GetErrorTemplate(this.AssociatedObject) != requiredTemplate)
            {
                Validation.SetErrorTemplate(this.AssociatedObject, requiredTemplate);
            }
        }

        private sealed class ItemEditorValidationRule : ValidationRule
        {
            public ItemEditorValidationRule(ValidationResponse validation)
            {
                this.Validation = validation;
            }

            public ValidationResponse Validation { get; }

            public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
            {
                return new ValidationResult(false, this.Validation.Message);
            }
        }
    }
}
