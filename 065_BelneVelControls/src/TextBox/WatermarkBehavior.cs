using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;


namespace BelneVel.Controls.TextBox
{
    /// <summary>
    ///     Behavior that adorns a TextBox with a watermark text as long as the TextBox is empty and not focussed.
    /// </summary>
    public class WatermarkBehavior : Behavior<System.Windows.Controls.TextBox>
    {
        /// <summary>
        /// Without a value set, the literal text "Watermark" is shown.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(WatermarkBehavior),
                                        new PropertyMetadata("Watermark", OnWatermarkChanged));

        /// <summary>
        /// One adorner per behavior, created in OnAttached and reused for every add and remove.
        /// </summary>
        private WaterMarkAdorner adorner;

        /// <summary>
        ///     Define a watermark that will be shown if the TextBox text is empty and the TextBox not focussed.
        /// </summary>
        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        /// <summary>
        ///     Initialize Adorner and event hooks
        /// </summary>
        protected override void OnAttached()
        {
            // Font family, style, weight, stretch and size are read from the box once here. Later
            // font changes do not reach the watermark.
            adorner = new WaterMarkAdorner(AssociatedObject, Watermark, Brushes.Gray);
            AssociatedObject.TextChanged += OnUpdateRequired;
            // Loaded is needed because GetAdornerLayer returns null until the box sits under an
            // adorner layer in the visual tree.
            AssociatedObject.Loaded += OnUpdateRequired;
            AssociatedObject.GotFocus += OnUpdateRequired;
            AssociatedObject.LostFocus += OnUpdateRequired;
        }

        /// <summary>
        ///     Remove event hooks
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.TextChanged -= OnUpdateRequired;
            AssociatedObject.Loaded -= OnUpdateRequired;
            AssociatedObject.GotFocus -= OnUpdateRequired;
            AssociatedObject.LostFocus -= OnUpdateRequired;
            base.OnDetaching();
        }

        /// <summary>Update watermark when it is changed</summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">Event data</param>
        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as WatermarkBehavior;
            // The property can change before the behavior is attached. There is then no box to
            // update, and OnAttached picks up the current value.
            if (behavior?.AssociatedObject == null)
            {
                return;
            }

            behavior.UpdateWatermark();
        }


        private AdornerLayer GetAdornerLayer()
        {
            return AdornerLayer.GetAdornerLayer(AssociatedObject);
        }

        /// <summary>
        ///     Update watermark when TextBox event fires
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event data</param>
        private void OnUpdateRequired(object sender, RoutedEventArgs e)
        {
            UpdateWatermark();
        }

        /// <summary>
        ///     Update watermark (add or remove)
        /// </summary>
        private void UpdateWatermark()
        {
            var layer = GetAdornerLayer();
            // No adorner layer yet, or none above the box. Nothing is drawn, and a later event
            // such as Loaded retries.
            if (layer == null)
            {
                return;
            }

            // The watermark should be hidden when the textbox is focused or contains text or
            // if no watermark is set.
            if (AssociatedObject.IsFocused || !string.IsNullOrEmpty(AssociatedObject.Text) ||
                string.IsNullOrEmpty(Watermark))
            {
                layer.Remove(adorner);
                return;
            }


            // The adorner is removed before adding, so repeated events never leave it in the layer
            // twice.
            var adorners = layer.GetAdorners(AssociatedObject);
            if (adorners != null && adorners.Any(a => Equals(a, adorner)))
            {
                layer.Remove(adorner);
            }

            // Copied before adding, so the render uses the current Watermark.
            adorner.Watermark = Watermark;
            layer.Add(adorner);
        }

        /// <summary>
        ///     Adorner which prints the watermark text into the <see cref="AdornerLayer" />
        /// </summary>
        private class WaterMarkAdorner : Adorner
        {
            private readonly double fontSize; //font size of the textbox you are adding the watermark to
            private readonly Brush foreground; //foreground brush
            private readonly Typeface typeface; //typeface of the textbox you are adding the watermark to

            public WaterMarkAdorner(UIElement adornedElement, string watermark, Brush foreground)
                : base(adornedElement)
            {
                // Clicks pass through the watermark to the text box underneath.
                IsHitTestVisible = false;
                Watermark = watermark;
                this.foreground = foreground;

                if (AdornedElement is TextBoxBase textbox)
                {
                    typeface = new Typeface(textbox.FontFamily, textbox.FontStyle, textbox.FontWeight,
                                            textbox.FontStretch);
                    fontSize = textbox.FontSize;
                }
                else
                {
                    // Used only when the adorned element is not a TextBoxBase: Segoe UI at 12.
                    typeface = new Typeface("Segoe UI");
                    fontSize = 12;
                }
            }

            public string Watermark { get; set; }

            /// <summary>
            ///     Draw text into DrawingContext.
            /// </summary>
            /// <param name="drawingContext">DrawingContext</param>
            protected override void OnRender(DrawingContext drawingContext)
            {
                base.OnRender(drawingContext);

                var text = new FormattedText(
                    Watermark,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    fontSize,
                    foreground);

                // Drawn at a fixed inset of 3,3 from the top-left of the box, regardless of its
                // padding.
                drawingContext.DrawText(text, new Point(3, 3));
            }
        }
    }
}
