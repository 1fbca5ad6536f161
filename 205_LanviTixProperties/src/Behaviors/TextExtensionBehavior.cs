/*
 * Draws extra semi-transparent text to the right of a text box's content. The text comes from
 * calling a named method on Instance, or on the text box's DataContext when Instance is null, with
 * the current text as the only argument. Text changes, loading and focus changes all call
 * UpdateAdorner, which fetches the text again and then either removes the adorner or re-adds it to
 * the adorner layer. The MethodInfo found by reflection is cached and is cleared whenever Method
 * or Instance changes, so the next update looks it up again.
 */
using Syritia;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LanviTix.Properties.Behaviors
{
	/// <summary>
	/// Behavior for providing textbox provide extra textual information if textbox's text matches for given criteria.
	/// </summary>
	internal class TextExtensionBehavior : Behavior<TextBox>
	{
		public static readonly DependencyProperty ShowOnFocusProperty = DependencyProperty.Register(
			nameof(ShowOnFocus), typeof(bool), typeof(TextExtensionBehavior), new PropertyMetadata(false));

		public static readonly DependencyProperty MethodProperty = DependencyProperty.Register(
			nameof(Method), typeof(string), typeof(TextExtensionBehavior), new PropertyMetadata(null, OnMethodChanged));

		public static readonly DependencyProperty InstanceProperty =
			DependencyProperty.Register(nameof(Instance), typeof(object), typeof(TextExtensionBehavior),
				new PropertyMetadata(null, OnInstanceChanged));

		private TextExtensionAdorner adorner;

		/// <summary>
		/// Cached reflection result for Method; null means GetExtensionText looks the method up
		/// again on its next call.
		/// </summary>
		private MethodInfo methodToCall;

		public string Method
		{
			get => (string) GetValue(MethodProperty);
			set => SetValue(MethodProperty, value);
		}

		public bool ShowOnFocus
		{
			get => (bool) GetValue(ShowOnFocusProperty);
			set => SetValue(ShowOnFocusProperty, value);
		}

		public object Instance
		{
			get => GetValue(InstanceProperty);
			set => SetValue(InstanceProperty, value);
		}

		protected override void OnAttached()
		{
			// The adorner is built once per attach and reused; later updates only change its text
			// and move it in and out of the layer.
			adorner = new TextExtensionAdorner(AssociatedObject, GetExtensionText());

			AssociatedObject.TextChanged += OnUpdateRequired;
			AssociatedObject.Loaded += OnUpdateRequired;
			AssociatedObject.GotFocus += OnUpdateRequired;
			AssociatedObject.LostFocus += OnUpdateRequired;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.TextChanged -= OnUpdateRequired;
			AssociatedObject.Loaded -= OnUpdateRequired;
			AssociatedObject.GotFocus -= OnUpdateRequired;
			AssociatedObject.LostFocus -= OnUpdateRequired;

			base.OnDetaching();
		}

		private static void OnInstanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = d as TextExtensionBehavior;
			if(behavior?.AssociatedObject == null) return;

			behavior.methodToCall = null;
			behavior.UpdateAdorner();
		}

		private static void OnMethodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = d as TextExtensionBehavior;
			if(behavior?.AssociatedObject == null) return;

			behavior.methodToCall = null;
			behavior.UpdateAdorner();
		}

		private AdornerLayer GetAdornerLayer()
		{
			return AdornerLayer.GetAdornerLayer(AssociatedObject);
		}

		private void OnUpdateRequired(object sender, RoutedEventArgs e)
		{
			UpdateAdorner();
		}

		private void UpdateAdorner()
		{
			var adornerLayer = GetAdornerLayer();
			if(adornerLayer == null) return;

			var extensionText = GetExtensionText();

			// The extra text is hidden while the box has focus unless ShowOnFocus is true, and
			// whenever the method yields null or an empty string.
			if(AssociatedObject.IsFocused && !ShowOnFocus || string.IsNullOrEmpty(extensionText))
			{
				adornerLayer.Remove(adorner);
				return;
			}

			var adorners = adornerLayer.GetAdorners(AssociatedObject);
			if(adorners != null && adorners.Any(a => Equals(a, adorner)))
				adornerLayer.Remove(adorner);

			// Set before re-adding, so the next render draws the freshly computed text.
			adorner.ExtensionText = extensionText;

			(adorner.Parent as AdornerLayer)?.Remove(adorner);
			adornerLayer.Add(adorner);
		}

		private string GetExtensionText()
		{
			var instance = GetValidateInstance();
			if(instance == null) return null;

			// The search covers public and non-public instance methods of the instance's runtime
			// type.
			if(methodToCall == null)
				methodToCall = instance.GetType()
										.GetMethod(Method,
											BindingFlags.Instance | BindingFlags.Public |
											BindingFlags.NonPublic);

			if(methodToCall == null) return null;

			// The method receives the current text and must return a string or null.
			return (string) methodToCall.Invoke(instance, new object[] {AssociatedObject.Text});
		}

		private object GetValidateInstance()
		{
			return Instance ?? AssociatedObject.DataContext;
		}

		private class TextExtensionAdorner : Adorner
		{
			private readonly TextBox textBox;

			public TextExtensionAdorner(UIElement adornedElement, string extensionText) : base(adornedElement)
			{
				// Not hit-test visible, so clicks reach the text box underneath.
				IsHitTestVisible = false;
				ExtensionText = extensionText;
				Opacity = 0.7;

				textBox = AdornedElement as TextBox;
			}

			public string ExtensionText { get; set; }

			protected override void OnRender(DrawingContext drawingContext)
			{
				if(textBox == null || string.IsNullOrEmpty(ExtensionText)) return;

				var typeface = new Typeface(textBox.FontFamily, textBox.FontStyle,
					textBox.FontWeight, textBox.FontStretch);

				var fontSize = textBox.FontSize;
				var pixelsPerDip = VisualTreeHelper.GetDpi(textBox).PixelsPerDip;

				var originalText = new FormattedText(textBox.Text,
					CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight,
					typeface,
					fontSize,
					textBox.Foreground,
					pixelsPerDip);

				// Drawn one unit smaller than the text box's font, in its foreground brush.
				var ft = new FormattedText(ExtensionText,
					CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight,
					typeface,
					fontSize - 1,
					textBox.Foreground,
					pixelsPerDip);

				// Room left after the typed text, an 8-unit gap and a 30-unit right margin. For a
				// 200-wide box whose text measures 100, the extra text may use 62 units starting
				// at x = 108; nothing is drawn once the room drops below zero.
				var maxWidth = textBox.ActualWidth - originalText.Width - 8 - 30;

				if(maxWidth < 0) return;

				ft.MaxTextWidth = maxWidth;

				drawingContext.DrawText(ft, new Point(originalText.Width + 8, 3));
			}
		}
	}
}
