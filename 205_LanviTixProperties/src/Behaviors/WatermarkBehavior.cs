/*
 * Shows gray placeholder text over an empty text box by placing an adorner on its adorner layer.
 * Text changes, loading, focus changes, visibility changes and changes to Watermark all lead to
 * UpdateWatermark. It removes the adorner whenever the box is hidden, holds text, is focused
 * without ShowOnFocus, or has no watermark, and otherwise re-adds it with the current watermark.
 * The adorner copies the text box's font once, when it is created.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Syritia;

namespace LanviTix.Properties.Behaviors
{
	/// <summary>
	/// Behavior for showing watermark for textbox
	/// </summary>
	internal class WatermarkBehavior : Behavior<TextBox>
	{
		/// <summary>
		/// Defaults to the literal text "Watermark"; a null or empty value hides the placeholder.
		/// </summary>
		public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
			nameof(Watermark), typeof(string), typeof(WatermarkBehavior), new PropertyMetadata("Watermark", OnWatermarkChanged));

		public static readonly DependencyProperty ShowOnFocusProperty = DependencyProperty.Register(
			nameof(ShowOnFocus), typeof(bool), typeof(WatermarkBehavior), new PropertyMetadata(false));

		private WaterMarkAdorner adorner;

		public WatermarkBehavior()
		{
		}

		public bool ShowOnFocus
		{
			get => (bool) GetValue(ShowOnFocusProperty);
			set => SetValue(ShowOnFocusProperty, value);
		}

		public string Watermark
		{
			get => (string) GetValue(WatermarkProperty);
			set => SetValue(WatermarkProperty, value);
		}

		protected override void OnAttached()
		{
			// Created once per attach, and the font is captured at this point, so font changes
			// made later on the text box do not reach the placeholder.
			adorner = new WaterMarkAdorner(AssociatedObject, Watermark, Brushes.Gray);

			AssociatedObject.TextChanged += OnUpdateRequired;
			AssociatedObject.Loaded += OnUpdateRequired;
			AssociatedObject.GotFocus += OnUpdateRequired;
			AssociatedObject.LostFocus += OnUpdateRequired;
			AssociatedObject.IsVisibleChanged += OnIsVisibleChanged;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.TextChanged -= OnUpdateRequired;
			AssociatedObject.Loaded -= OnUpdateRequired;
			AssociatedObject.GotFocus -= OnUpdateRequired;
			AssociatedObject.LostFocus -= OnUpdateRequired;
			AssociatedObject.IsVisibleChanged -= OnIsVisibleChanged;

			base.OnDetaching();
		}

		private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var behavior = d as WatermarkBehavior;
			if(behavior?.AssociatedObject == null) return;

			behavior.UpdateWatermark();
		}

		private AdornerLayer GetAdornerLayer()
		{
			return AdornerLayer.GetAdornerLayer(AssociatedObject);
		}

		private void OnUpdateRequired(object sender, RoutedEventArgs e)
		{
			UpdateWatermark();
		}

		private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			UpdateWatermark();
		}

		private void UpdateWatermark()
		{
			var adornerLayer = GetAdornerLayer();
			if(adornerLayer == null) return;

			// A hidden text box has its adorner removed, so the placeholder does not stay on
			// screen by itself.
			if(!AssociatedObject.IsVisible)
			{
				adornerLayer.Remove(adorner);
				return;
			}

			// Any typed text hides the placeholder; focus hides it too unless ShowOnFocus is true.
			if(AssociatedObject.IsFocused && !ShowOnFocus || !string.IsNullOrEmpty(AssociatedObject.Text) ||
				string.IsNullOrEmpty(Watermark))
			{
				adornerLayer.Remove(adorner);
				return;
			}

			var adorners = adornerLayer.GetAdorners(AssociatedObject);
			// Removing any existing copy before Add keeps the layer from holding this adorner
			// twice.
			if(adorners != null && adorners.Any(a => Equals(a, adorner))) adornerLayer.Remove(adorner);

			adorner.Watermark = Watermark;

			adornerLayer.Add(adorner);
		}

		private sealed class WaterMarkAdorner : Adorner
		{
			private readonly double fontSize;
			private readonly Brush foreground;
			private readonly Typeface typeface;

			public WaterMarkAdorner(UIElement adornedElement, string watermark, Brush foreground) : base(adornedElement)
			{
				// Not hit-test visible, so clicks pass through to the text box.
				IsHitTestVisible = false;
				Watermark = watermark;
				this.foreground = foreground;

				var textBoxBase = AdornedElement as TextBoxBase;
				if(textBoxBase != null)
				{
					typeface = new Typeface(textBoxBase.FontFamily, textBoxBase.FontStyle, textBoxBase.FontWeight, textBoxBase.FontStretch);
					fontSize = textBoxBase.FontSize;
				}
				else
				{
					// Fallback font and size used when the adorned element is not a TextBoxBase.
					typeface = new Typeface("Segoe UI");
					fontSize = 12;
				}
			}

			public string Watermark { get; set; }

			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);

				var ft = new FormattedText(Watermark,
					CultureInfo.CurrentCulture,
					FlowDirection.LeftToRight,
					typeface,
					fontSize,
					foreground);

				// Drawn 3 units in from the top-left corner of the text box.
				drawingContext.DrawText(ft, new Point(3, 3));
			}
		}
	}
}
