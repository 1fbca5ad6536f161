namespace BelneVel.Controls.ColorTextBox
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Control for editing simple monofont text with regex support to allow highlighting certain text patterns.
    /// </summary>
    public partial class ColorTextBox : TextBox
    {
        /// <summary>
        /// Applied to both the highlight rectangles and the text in OnRender, so the two stay
        /// aligned. A match whose bounds start at (10, 0) is drawn at (12, 2).
        /// </summary>
        private const double HorizontalCorrectionOffset = 2;
        private const double VerticalCorrectionOffset = 2;
        /// <summary>
        /// Defines the Colorizer property.
        /// </summary>
        public static readonly DependencyProperty ColorizerProperty =
            DependencyProperty.Register(
                nameof(Colorizer),
                typeof(IColorizer),
                typeof(ColorTextBox),
                new UIPropertyMetadata(null, OnColorizerChanged));

        /// <summary>
        /// Defines the HighlightingBackground property.
        /// </summary>
        public static readonly DependencyProperty HighlightingBackgroundProperty =
            DependencyProperty.Register(
                nameof(HighlightingBackground),
                typeof(Brush),
                typeof(ColorTextBox),
                new UIPropertyMetadata(null, OnHighlightingPropertyChanged));

        /// <summary>
        /// Defines the HighlightingForeground property.
        /// </summary>
        public static readonly DependencyProperty HighlightingForegroundProperty =
            DependencyProperty.Register(
                nameof(HighlightingForeground),
                typeof(Brush),
                typeof(ColorTextBox),
                new UIPropertyMetadata(null, OnHighlightingPropertyChanged));

        /// <summary>
        /// Defines the NormalTextBrush property.
        /// </summary>
        public static readonly DependencyProperty NormalTextBrushProperty =
            DependencyProperty.Register(
                nameof(NormalTextBrush),
                typeof(Brush),
                typeof(ColorTextBox),
                new UIPropertyMetadata(null, OnHighlightingPropertyChanged));

        /// <summary>
        /// Defines the HighlightingText property.
        /// </summary>
        public static readonly DependencyProperty HighlightingTextProperty =
            DependencyProperty.Register(
                nameof(HighlightingText),
                typeof(string),
                typeof(ColorTextBox),
                new UIPropertyMetadata(string.Empty, OnHighlightingPropertyChanged));

        /// <summary>
        /// Defines the IsCaseSensitive property.
        /// </summary>
        public static readonly DependencyProperty IsCaseSensitiveProperty =
            DependencyProperty.Register(
                nameof(IsCaseSensitive),
                typeof(bool),
                typeof(ColorTextBox),
                new UIPropertyMetadata(false, OnHighlightingPropertyChanged));
        /// <summary>
        /// Stays null until Loaded finds the template part; OnRender draws nothing before then.
        /// </summary>
        private DrawingControl renderCanvas;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorTextBox"/> class.
        /// </summary>
        public ColorTextBox()
        {
            // This runs before any property has been set, so the colorizer starts with the
            // registered defaults: empty text, null brushes and case-insensitive. Later changes
            // reach it through UpdateParameters.
            Colorizer = new DefaultColorizer(HighlightingText, HighlightingForeground, HighlightingBackground, IsCaseSensitive);
            InitializeComponent();
            Loaded += (s, e) =>
                      {
                          // If the template has no part with this name, FindName returns null and
                          // the cast keeps it null. A part of another type makes the cast throw.
                          renderCanvas = (DrawingControl)Template.FindName("PART_RenderCanvas", this);
                          InvalidateVisual();
                      };
            // Every edit redraws the whole text and rebuilds every highlight.
            TextChanged += (s, e) => InvalidateVisual();
        }

        /// <summary>
        /// Gets or sets the colorizer for the control.
        /// </summary>
        public IColorizer Colorizer
        {
            get { return (IColorizer)GetValue(ColorizerProperty); }
            set { SetValue(ColorizerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the background of matched sections of text.
        /// </summary>
        public Brush HighlightingBackground
        {
            get { return (Brush)GetValue(HighlightingBackgroundProperty); }
            set { SetValue(HighlightingBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the matched regex text rendering.
        /// </summary>
        public Brush NormalTextBrush
        {
            get { return (Brush)GetValue(NormalTextBrushProperty); }
            set { SetValue(NormalTextBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used for the foreground of matched sections of text.
        /// </summary>
        public Brush HighlightingForeground
        {
            get { return (Brush)GetValue(HighlightingForegroundProperty); }
            set { SetValue(HighlightingForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text to be highlighted in the control.
        /// </summary>
        public string HighlightingText
        {
            get { return (string)GetValue(HighlightingTextProperty); }
            set { SetValue(HighlightingTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether highlighting should be case sensitive.
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return (bool)GetValue(IsCaseSensitiveProperty); }
            set { SetValue(IsCaseSensitiveProperty, value); }
        }

        /// <summary>
        /// Draw visuals.
        /// </summary>
        /// <param name="drawingContext">Drawing surface.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // OnRender can run before Loaded has fetched the render canvas.
            if (renderCanvas == null)
            {
                return;
            }

            // Formatted text is used instead of type setting to support correct highlighting boundaries
            FormattedText formattedText = new FormattedText(
                Text,
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                FontSize,
                NormalTextBrush ?? Brushes.Black);

            // Colorize also sets the match foreground on formattedText, so it has to run before
            // DrawText.
            IEnumerable<BackgroundInfo> toDraw = Colorizer.Colorize(formattedText);

            // Draw highlighting before typesetting
            using (var dc = renderCanvas.GetContext())
            {
                foreach (BackgroundInfo result in toDraw)
                {
                    Rect bRectangle = result.Rectangle;
                    Rect toRendDomain = new Rect(bRectangle.X + HorizontalCorrectionOffset, bRectangle.Y + VerticalCorrectionOffset, bRectangle.Width, bRectangle.Height);
                    // The zero-width pen leaves only the fill, so the rectangle does not grow past
                    // the match bounds.
                    dc.DrawRectangle(result.Brush, new Pen(result.Brush, 0), toRendDomain);
                }

                dc.DrawText(formattedText, new Point(HorizontalCorrectionOffset, VerticalCorrectionOffset));
            }

            // All highlighting and text go to the child canvas, not to drawingContext.
            base.OnRender(drawingContext);
        }

        private static void OnColorizerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorTextBox colorBox = d as ColorTextBox;
            if (colorBox == null)
            {
                return;
            }

            // A null colorizer is replaced by a default one built from the current properties.
            // That assignment re-enters this callback with a non-null value, so the replacement
            // happens only once.
            if (e.NewValue == null)
            {
                colorBox.Colorizer = new DefaultColorizer(
                    colorBox.HighlightingText,
                    colorBox.HighlightingForeground,
                    colorBox.HighlightingBackground,
                    colorBox.IsCaseSensitive);
            }

            colorBox.InvalidateVisual();
        }

        /// <summary>
        /// This is also registered for NormalTextBrush, which is not passed to the colorizer. The
        /// redraw is what picks it up, in OnRender.
        /// </summary>
        private static void OnHighlightingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateParameters(d as ColorTextBox);
        }

        private static void UpdateParameters(ColorTextBox colorBox)
        {
            if (colorBox == null)
            {
                return;
            }

            // A colorizer that does not implement IFormattingParameters gets none of the highlight
            // properties, only the redraw.
            if (colorBox.Colorizer is IFormattingParameters)
            {
                var param = colorBox.Colorizer as IFormattingParameters;
                param.TextToFormat = colorBox.HighlightingText;
                param.IsCaseSensitive = colorBox.IsCaseSensitive;
                param.Foreground = colorBox.HighlightingForeground;
                param.Background = colorBox.HighlightingBackground;
            }

            colorBox.InvalidateVisual();
        }
    }
}
