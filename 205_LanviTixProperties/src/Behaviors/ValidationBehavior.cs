/*
 * Runs a view-model method on each text change and on load, and turns its string result into a WPF
 * validation error on the text box. The method is found by name on Instance, or on the DataContext
 * when Instance is null. It receives up to two arguments: the value being validated and the path
 * of the binding on the validated property. A null or empty result clears the error, while any
 * other string marks the text box's binding invalid with that message and copies the message into
 * the automation help text. When Text is not bound, a placeholder binding is created so there is
 * still an expression to carry the error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using Syritia;

namespace LanviTix.Properties.Behaviors
{
	/// <summary>
	/// Behavior for providing validation for textbox
	/// Visually shows as red border around textbox
	/// </summary>
	internal class ValidationBehavior : Behavior<TextBox>
	{
		#region Constants
		
		/// <summary>
		/// Every ValidationError needs a ValidationRule; this rule only fills that slot, and the
		/// message shown comes from the error text given to MarkInvalid.
		/// </summary>
		private class DummyRule: ValidationRule
		{
			public static readonly DummyRule Instance = new DummyRule();

			public override ValidationResult Validate(object value, CultureInfo cultureInfo)
			{
				return new ValidationResult(false, "Error in data");
			}
		}

		#endregion

		/// <summary>
		/// Defaults to true; any change to it runs validation again.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
			nameof(IsActive), typeof(bool), typeof(ValidationBehavior), new PropertyMetadata(true, OnIsActiveChanged));

		/// <summary>
		/// Instance to invoked method defined in properties
		/// If not defined, DataContext is used instead
		/// </summary>
		public static readonly DependencyProperty InstanceProperty = DependencyProperty.Register(
			nameof(Instance), typeof(object), typeof(ValidationBehavior), new PropertyMetadata(null));

		public ValidationBehavior()
		{
		}

		/// <summary>
		/// Name of method which must be defined in viewmodel and must return error message if validation fails
		/// Otherwise empty string or null
		/// </summary>
		public string Method { get; set; }

		/// <summary>
		/// Name of a text box property, without the Property suffix, to validate instead of Text;
		/// null or empty means Text.
		/// </summary>
		public string ValidationProperty { get; set; }

		public bool IsActive
		{
			get => (bool) GetValue(IsActiveProperty);
			set => SetValue(IsActiveProperty, value);
		}

		public object Instance
		{
			get => GetValue(InstanceProperty);
			set => SetValue(InstanceProperty, value);
		}

		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.TextChanged += OnTextChanged;
			AssociatedObject.Loaded += OnLoaded;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Loaded -= OnLoaded;
			AssociatedObject.TextChanged -= OnTextChanged;

			base.OnDetaching();
		}

		protected void ClearInvalid(BindingExpressionBase bindingExpression)
		{
			System.Windows.Controls.Validation.ClearInvalid(bindingExpression);
			// The message is also exposed through automation help text, so assistive tools read
			// the same error that the border shows.
			AutomationProperties.SetHelpText(AssociatedObject, string.Empty);
		}

		protected void MarkInvalid(BindingExpressionBase bindingExpression, string errorText)
		{
			System.Windows.Controls.Validation.MarkInvalid(bindingExpression, new ValidationError(DummyRule.Instance, bindingExpression, errorText, null));
			AutomationProperties.SetHelpText(AssociatedObject, errorText);
		}

		protected void OnValidate()
		{
			if (AssociatedObject == null) return;

			var validateInstance = GetValidateInstance();

			// Nothing happens when no method name is set or no instance is available, so an error
			// marked earlier stays in place.
			if (!string.IsNullOrEmpty(Method) && validateInstance != null)
				InvokeAction(validateInstance);
		}

		private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = (ValidationBehavior) d;
			behavior.OnValidate();
		}

		private BindingExpressionBase dummyBinding;

		private BindingExpressionBase GetBindingExpression()
		{
			// The binding on Text is used whenever one exists, even when ValidationProperty names
			// another property.
			var binding = AssociatedObject.GetBindingExpression(TextBox.TextProperty);
			if(binding != null) return binding;

			if(dummyBinding != null) return dummyBinding;

			// A binding to a path that does not exist provides an expression that errors can be
			// attached to; it is created at most once and then reused from dummyBinding.
			var dummyBindingTarget = new Binding("DoesNotExist");

			if(AssociatedObject.GetBindingExpression(FrameworkElement.TagProperty) == null)
			{
				dummyBinding = BindingOperations.SetBinding(AssociatedObject, UIElement.SnapsToDevicePixelsProperty, dummyBindingTarget);
				return dummyBinding;
			}

			if(AssociatedObject.GetBindingExpression(UIElement.BitmapEffectInputProperty) == null)
			{
				dummyBinding = BindingOperations.SetBinding(AssociatedObject, UIElement.BitmapEffectInputProperty, dummyBindingTarget);
				return dummyBinding;
			}

			// Null when neither fallback check finds a free property.
			return null;
		}

		private DependencyProperty GetBoundProperty()
		{
			// Looks up the public static DependencyProperty field, such as TextProperty, on the
			// text box type and its base classes.
			var field = AssociatedObject.GetType().GetField(GetPropertyName(),
				BindingFlags.Static | BindingFlags.Public |
				BindingFlags.FlattenHierarchy);

			if(field != null) return field.GetValue(AssociatedObject) as DependencyProperty;

			return null;
		}

		private string GetPropertyName()
		{
			return string.IsNullOrEmpty(ValidationProperty)
				? "TextProperty"
				: ValidationProperty + "Property";
		}

		private object[] GetValidationArgument(int parameterCount)
		{
			var args = new List<object>();
			// With zero parameters the method gets no arguments, with one it gets the value, and
			// with more it gets the value followed by the binding path. For example,
			// Validate(string value, string path) on a text box whose Text is bound to Name
			// receives the current text and "Name".
			if(parameterCount == 0) return args.ToArray();

			args.Add(GetValidationValue());
			if(parameterCount == 1)
				return args.ToArray();

			args.Add(GetValidationPropertyName());

			return args.ToArray();
		}

		private string GetValidationPropertyName()
		{
			var dependencyProperty = GetBoundProperty();
			if(dependencyProperty == null)
				return "Dependency property " + GetPropertyName() + " was not found";

			var bindingExpression = AssociatedObject.GetBindingExpression(dependencyProperty);
			if(bindingExpression == null) return "No binding expression for " + GetPropertyName() + " was not found";

			// Only the path string of the binding is returned, not its source object.
			return bindingExpression.ParentBinding.Path.Path;
		}

		private string GetValidationValue()
		{
			if(GetPropertyName().Equals("TextProperty", StringComparison.InvariantCultureIgnoreCase))
				return AssociatedObject.Text;

			// Reads the CLR property named by ValidationProperty; a value that is not a string
			// arrives as null.
			var info = AssociatedObject.GetType().GetProperty(ValidationProperty);
			if(info != null)
				return info.GetValue(AssociatedObject, null) as string;

			return $"Property {GetPropertyName()} was not found in object{AssociatedObject.GetType()}";
		}

		private void InvokeAction(object validateInstance)
		{
			var methodToCall = validateInstance.GetType()
												.GetMethod(Method,
													BindingFlags.Instance | BindingFlags.Public |
													BindingFlags.NonPublic);

			if(methodToCall == null) return;

			var args = GetValidationArgument(methodToCall.GetParameters().Length);

			// The string result decides between clearing the error and marking it with that text.
			var result = (string) methodToCall.Invoke(validateInstance, args);

			var bindingExpression = GetBindingExpression();

			if(string.IsNullOrEmpty(result))
				ClearInvalid(bindingExpression);
			else
				MarkInvalid(bindingExpression, result);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			OnValidate();
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			OnValidate();
		}
		private object GetValidateInstance()
		{
			return Instance ?? AssociatedObject.DataContext;
		}
	}
}
