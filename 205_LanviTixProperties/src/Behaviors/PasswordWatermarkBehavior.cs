namespace LanviTix.Properties.Behaviors
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Adds a watermark behavior to a password box
    /// </summary>
    internal class PasswordWatermarkBehavior : Behavior<PasswordBox>
    {
        /// <summary>
        /// The watermark property
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(string), typeof(PasswordWatermarkBehavior), new PropertyMetadata("Watermark", OnWatermarkChanged));

        /// <summary>
        /// The show on focus property
        /// </summary>
        public static readonly DependencyProperty ShowOnFocusProperty = DependencyProperty.Register(
            "ShowOnFocus", typeof(bool), typeof(PasswordWatermarkBehavior), new PropertyMetadata(false));

        /// <summary>
        /// The adorner instance
        /// </summary>
        private WaterMarkAdorner adorner;

        /// <summary>
        /// Gets or sets a value indicating whether the watermark should be shown when the target gets focus. This value is registered as a dependency property.
        /// </summary>
        /// <value><see langword="true" /> if the watermark is shown on focus; otherwise, <see langword="false" />. The default is <see langword="false" />.</value>
        public bool ShowOnFocus
        {
            get { return (bool)this.GetValue(ShowOnFocusProperty); }
            set { this.SetValue(ShowOnFocusProperty, value); }
        }

        /// <summary>
        /// Gets the target watermark. This value is registered as a dependency property.
        /// </summary>
        /// <value>The watermark to display.</value>
        public string Watermark
        {
            get
            {
                return (string)this.GetValue(WatermarkProperty);
            }

            set
            {
                this.SetValue(WatermarkProperty, value);
            }
        }

        /// <summary>
        /// Called when the behavior is attached to a password box.
        /// Creates the watermark adorner
        /// </summary>
        protected override void OnAttached()
        {
            // The adorner takes the watermark text at attach time; UpdateWatermark copies the
            // current value into it on every update.
            this.adorner = new WaterMarkAdorner(this.AssociatedObject, this.Watermark, Brushes.Gray);

            this.AssociatedObject.PasswordChanged += this.OnUpdateRequired;
            this.AssociatedObject.Loaded += this.OnUpdateRequired;
            this.AssociatedObject.GotFocus += this.OnUpdateRequired;
            this.AssociatedObject.LostFocus += this.OnUpdateRequired;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.PasswordChanged -= this.OnUpdateRequired;
            this.AssociatedObject.Loaded -= this.OnUpdateRequired;
            this.AssociatedObject.GotFocus -= this.OnUpdateRequired;
            this.AssociatedObject.LostFocus -= this.OnUpdateRequired;

            // The adorner is not removed from the layer here.
            base.OnDetaching();
        }

        /// <summary>
        /// Called when [watermark changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordWatermarkBehavior watermarkBehavior = d as PasswordWatermarkBehavior;
            // Skipped before attaching; the Loaded handler shows the watermark once the box is
            // ready.
            if (watermarkBehavior?.AssociatedObject == null)
            {
                return;
            }

            watermarkBehavior.UpdateWatermark();
        }

        /// <summary>
        /// Gets the adorner layer.
        /// </summary>
        /// <returns>The adorner layer or null if there is none.</returns>
        private AdornerLayer GetAdornerLayer()
        {
            return AdornerLayer.GetAdornerLayer(this.AssociatedObject);
        }

        /// <summary>
        /// Called when an update is required.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnUpdateRequired(object sender, RoutedEventArgs e)
        {
            this.UpdateWatermark();
        }

        /// <summary>
        /// Updates the adorner.
        /// </summary>
        private void UpdateWatermark()
        {
            var layer = this.GetAdornerLayer();

            // There is no adorner layer before the box is in a visual tree with one, so nothing is
            // shown until Loaded or a later event.
            if (layer == null)
            {
                return;
            }

            // Remove the adorner if it is filled or
            // if the textbox is empty and it is focused and should be shown on focus
            if (this.AssociatedObject.IsFocused && !this.ShowOnFocus || (!string.IsNullOrEmpty(this.AssociatedObject.Password) || string.IsNullOrEmpty(this.Watermark)))
            {
                layer.Remove(this.adorner);
                return;
            }

            // Remove the adorner if it is already added
            var adorners = layer.GetAdorners(this.AssociatedObject);
            // Removing and re-adding prevents a second copy and redraws with the current text.
            if (adorners != null && adorners.Any(a => object.Equals(a, this.adorner)))
            {
                layer.Remove(this.adorner);
            }

            this.adorner.Watermark = this.Watermark;
            layer.Add(this.adorner);
        }

        /// <summary>
        /// The actual water marking adorner
        /// </summary>
        private sealed class WaterMarkAdorner : Adorner
        {
            /// <summary>
            /// The fonts size
            /// </summary>
            private readonly double fontSize;

            /// <summary>
            /// The default foreground
            /// </summary>
            private readonly Brush foreground;

            /// <summary>
            /// The default typeface
            /// </summary>
            private readonly Typeface typeface;

            /// <summary>
            /// Initializes a new instance of the <see cref="WaterMarkAdorner" /> class.
            /// </summary>
            /// <param name="adornedElement">The adorned element.</param>
            /// <param name="watermark">The watermark.</param>
            /// <param name="foreground">The foreground.</param>
            public WaterMarkAdorner(UIElement adornedElement, string watermark, Brush foreground)
                : base(adornedElement)
            {
                // Clicks pass through the watermark to the password box.
                this.IsHitTestVisible = false;

                this.Watermark = watermark;
                this.foreground = foreground;

                // PasswordBox does not derive from TextBoxBase, so this behavior always falls back
                // to Segoe UI at size 12.
                TextBoxBase textPresenter = this.AdornedElement as TextBoxBase;
                if (textPresenter != null)
                {
                    this.typeface = new Typeface(textPresenter.FontFamily, textPresenter.FontStyle, textPresenter.FontWeight, textPresenter.FontStretch);
                    this.fontSize = textPresenter.FontSize;
                }
                else
                {
                    this.typeface = new Typeface("Segoe UI");
                    this.fontSize = 12;
                }
            }

            /// <summary>
            /// Gets or sets the watermark.
            /// </summary>
            /// <value>
            /// The watermark.
            /// </value>
            public string Watermark { get; set; }

            /// <summary>
            /// Called when [render].
            /// </summary>
            /// <param name="drawingContext">The drawing context.</param>
            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);

                var text = new FormattedText(this.Watermark, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, this.typeface, this.fontSize, this.foreground);

                drawingContext.DrawText(text, new Point(2, 0));
            }
        }
    }
}
