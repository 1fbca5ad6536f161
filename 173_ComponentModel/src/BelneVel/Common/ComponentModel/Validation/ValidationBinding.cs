/*
 * Provides a XAML markup extension that wraps a WPF Binding with data-error checks, exception
 * capture and validation-error notification switched on. Most Binding settings are re-exposed as
 * pass-through properties so they can be set in markup. When ForceValidation is on and the target
 * is a FrameworkElement, the stored BindingExpression pushes the target's value back to the
 * source, so validation runs on the initial value before any user edit. The inner Binding produces
 * the value handed back to WPF.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;

namespace BelneVel.Common.ComponentModel.Validation
{
    public class ValidationBinding : MarkupExtension
    {
        /// <summary>
        /// Every public binding property reads and writes this instance, so settings made in markup
        /// are applied here before ProvideValue runs.
        /// </summary>
        private Binding binding;
        /// <summary>
        /// Expression from the most recent ProvideValue call. It is null before that call, or when
        /// WPF returned something other than a BindingExpression; ExecuteValidation then does
        /// nothing.
        /// </summary>
        private BindingExpression expression;
        /// <summary>
        /// Starts true, matching the DefaultValue attribute on ForceValidation.
        /// </summary>
        private bool forceValidation = true;

        public ValidationBinding()
        {
            // Both constructors switch on IDataErrorInfo checks, exception capture and the
            // Validation.Error event, so errors surface without extra settings in markup.
            this.binding = new Binding()
            {
                ValidatesOnDataErrors = true,
                ValidatesOnExceptions = true,
                NotifyOnValidationError = true,
            };
        }

        public ValidationBinding(string path)
        {
            // Uses the same validation flags as the parameterless constructor; the path string
            // becomes the binding's Path.
            this.binding = new Binding(path)
            {
                ValidatesOnDataErrors = true,
                ValidatesOnExceptions = true,
                NotifyOnValidationError = true,
            };
        }

        [DefaultValue(true)]
        public bool ForceValidation
        {
            get { return forceValidation; }
            set { forceValidation = value; }
        }

        /// <summary>
        /// Reads the target element from the IProvideValueTarget service and arranges forced
        /// validation. It then lets the inner binding produce the value returned to WPF.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            var targetObject = targetProvider.TargetObject as DependencyObject;
            var targetProperty = targetProvider.TargetProperty;

            if (this.ForceValidation && targetObject is FrameworkElement)
            {
                var targetElement = targetObject as FrameworkElement;
                // An element that is already loaded is validated at once; any other element waits
                // for its Loaded event.
                if (targetElement.IsLoaded)
                {
                    this.ExecuteValidation();
                }
                else
                {
                    // The handler is never removed, so each later Loaded event of the element,
                    // such as after it is re-added to a visual tree, runs validation again.
                    targetElement.Loaded += OnFrameworkElementLoaded;
                }
            }
            
            // For a dependency property target this yields a BindingExpression. In other cases,
            // such as inside a template, WPF returns another object and the cast below gives null.
            var value = this.binding.ProvideValue(serviceProvider);
            this.expression = value as BindingExpression;
            return value;
        }

        private void OnFrameworkElementLoaded(object sender, RoutedEventArgs e)
        {
            // Runs ExecuteValidation through the dispatcher of the thread raising Loaded, which is
            // the element's UI thread.
            Dispatcher.CurrentDispatcher.Invoke(this.ExecuteValidation);
        }

        /// <summary>
        /// The ShouldSerialize methods follow the designer serialization naming convention and
        /// defer to the inner binding. EditorBrowsable hides them from code completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFallbackValue()
        {
            return this.binding.ShouldSerializeFallbackValue();
        }

        public object FallbackValue
        {
            get { return this.binding.FallbackValue; }
            set { this.binding.FallbackValue = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePath()
        {
            return this.binding.ShouldSerializePath();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSource()
        {
            return this.binding.ShouldSerializeSource();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeValidationRules()
        {
            return this.binding.ShouldSerializeValidationRules();
        }


        [DefaultValue(null)]
        public Object AsyncState
        {
            get { return this.binding.AsyncState; }
            set { this.binding.AsyncState = value; }
        }

        [DefaultValue(false)]
        public bool BindsDirectlyToSource
        {
            get { return this.binding.BindsDirectlyToSource; }
            set { this.binding.BindsDirectlyToSource = value; }
        }

        [DefaultValue(null)]
        public IValueConverter Converter
        {
            get { return this.binding.Converter; }
            set { this.binding.Converter = value; }
        }

        [DefaultValue(null)]
        [TypeConverter(typeof(CultureInfoIetfLanguageTagConverter))]
        public CultureInfo ConverterCulture
        {
            get { return this.binding.ConverterCulture; }
            set { this.binding.ConverterCulture = value; }
        }

        [DefaultValue(null)]
        public object ConverterParameter
        {
            get { return this.binding.ConverterParameter; }
            set { this.binding.ConverterParameter = value; }
        }

        [DefaultValue(null)]
        public string ElementName
        {
            get { return this.binding.ElementName; }
            set { this.binding.ElementName = value; }
        }

        [DefaultValue(false)]
        public bool IsAsync
        {
            get { return this.binding.IsAsync; }
            set { this.binding.IsAsync = value; }
        }

        [DefaultValue(BindingMode.Default)]
        public BindingMode Mode
        {
            get { return this.binding.Mode; }
            set { this.binding.Mode = value; }
        }

        [DefaultValue(false)]
        public bool NotifyOnSourceUpdated
        {
            get
            {
                return this.binding.NotifyOnSourceUpdated;
            }
            set
            {
                this.binding.NotifyOnSourceUpdated = value;
            }
        }

        [DefaultValue(false)]
        public bool NotifyOnTargetUpdated
        {
            get { return this.binding.NotifyOnTargetUpdated; }
            set { this.binding.NotifyOnTargetUpdated = value; }
        }

        /// <summary>
        /// Both constructors set this to true, so a ValidationBinding raises validation errors
        /// unless markup turns this off.
        /// </summary>
        [DefaultValue(false)]
        public bool NotifyOnValidationError
        {
            get { return this.binding.NotifyOnValidationError; }
            set { this.binding.NotifyOnValidationError = value; }
        }

        public PropertyPath Path
        {
            get { return this.binding.Path; }
            set { this.binding.Path = value; }
        }

        [DefaultValue(null)]
        public RelativeSource RelativeSource
        {
            get { return this.binding.RelativeSource; }
            set { this.binding.RelativeSource = value; }
        }

        public object Source
        {
            get { return this.binding.Source; }
            set { this.binding.Source = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateSourceExceptionFilterCallback UpdateSourceExceptionFilter
        {
            get { return this.binding.UpdateSourceExceptionFilter; }
            set { this.binding.UpdateSourceExceptionFilter = value; }
        }

        [DefaultValue(UpdateSourceTrigger.Default)]
        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get { return this.binding.UpdateSourceTrigger; }
            set { this.binding.UpdateSourceTrigger = value; }
        }

        /// <summary>
        /// Read-only property: markup adds rules to the inner binding's own collection, and those
        /// rules run when ExecuteValidation pushes the value.
        /// </summary>
        public Collection<ValidationRule> ValidationRules
        {
            get { return this.binding.ValidationRules; }
        }

        /// <summary>
        /// Starts true from either constructor, like ValidatesOnExceptions below.
        /// </summary>
        public bool ValidatesOnDataErrors
        {
            get { return this.binding.ValidatesOnDataErrors; }
            set { this.binding.ValidatesOnDataErrors = value; }
        }

        public bool ValidatesOnExceptions
        {
            get { return this.binding.ValidatesOnExceptions; }
            set { this.binding.ValidatesOnExceptions = value; }
        }

        [DefaultValue(null)]
        public string XPath
        {
            get { return this.binding.XPath; }
            set { this.binding.XPath = value; }
        }

        /// <summary>
        /// Pushes the target's current value to the source through the binding expression. That
        /// runs the binding's validation rules and data-error checks and marks the target when they
        /// fail. Returns without effect while no expression has been captured.
        /// </summary>
        private void ExecuteValidation()
        {
            if (this.expression == null)
            {
                return;
            }

            this.expression.UpdateSource();
        }
    }
}
