using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;

namespace BelneVel.Controls.ByteArea
{
    /// <summary>
    /// The template must supply a Grid named BitGrid; OnApplyTemplate throws when it is missing.
    /// </summary>
    [TemplatePart(Name = "BitGrid", Type = typeof(Grid))]
    public class BitAreaBox : Control
    {
        /// <summary>
        /// Identifies the <see cref="BitCount" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitCount property.</value>
        public static readonly DependencyProperty BitCountProperty =
            DependencyProperty.Register("BitCount", typeof(int), typeof(BitAreaBox),
            new UIPropertyMetadata(1, BitViewChanged));

        /// <summary>
        /// Identifies the <see cref="BitStroke" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitStroke property.</value>
        public static readonly DependencyProperty BitStrokeProperty =
            DependencyProperty.Register("BitStroke", typeof(Brush), typeof(BitAreaBox),
            new UIPropertyMetadata(new SolidColorBrush(Colors.Gray), BitViewChanged));

        /// <summary>
        /// Identifies the <see cref="BitStrokeThickness" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitStrokeThickness property.</value>
        public static readonly DependencyProperty BitStrokeThicknessProperty =
            DependencyProperty.Register("BitStrokeThickness", typeof(double), typeof(BitAreaBox),
            new UIPropertyMetadata(1d, BitViewChanged));

        /// <summary>
        /// Identifies the <see cref="BitStrokeDashArray" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitStrokeDashArray property.</value>
        public static readonly DependencyProperty BitStrokeDashArrayProperty =
            DependencyProperty.Register("BitStrokeDashArray", typeof(DoubleCollection), typeof(BitAreaBox),
            new UIPropertyMetadata(null, BitViewChanged));

        /// <summary>
        /// Identifies the <see cref="BitStrokeOpacity" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitStrokeOpacity property.</value>
        public static readonly DependencyProperty BitStrokeOpacityProperty =
            DependencyProperty.Register("BitStrokeOpacity", typeof(double), typeof(BitAreaBox),
            new UIPropertyMetadata(0.6, BitViewChanged));

        private Grid bitGrid;

        static BitAreaBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BitAreaBox),
                new FrameworkPropertyMetadata(typeof(BitAreaBox)));
        }

        /// <summary>
        /// Gets or sets the opacity value of the bit lines.
        /// </summary>
        /// <value>The opacity value from all bit lines.</value>
        public double BitStrokeOpacity
        {
            get { return (double)GetValue(BitStrokeOpacityProperty); }
            set { SetValue(BitStrokeOpacityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border dash array of the bit lines.
        /// </summary>
        /// <value>The border dash array.</value>
        public DoubleCollection BitStrokeDashArray
        {
            get { return (DoubleCollection)GetValue(BitStrokeDashArrayProperty); }
            set { SetValue(BitStrokeDashArrayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border thickness of the bit lines.
        /// </summary>
        /// <value>The border thickness.</value>
        public double BitStrokeThickness
        {
            get { return (double)GetValue(BitStrokeThicknessProperty); }
            set { SetValue(BitStrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke brush of the bit lines.
        /// </summary>
        /// <value>The stroke color.</value>
        public Brush BitStroke
        {
            get { return (Brush)GetValue(BitStrokeProperty); }
            set { SetValue(BitStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the count of bits to display.
        /// </summary>
        /// <value>The bit count.</value>
        public int BitCount
        {
            get { return (int)GetValue(BitCountProperty); }
            set { SetValue(BitCountProperty, value); }
        }

        /// <summary>
        /// Picks up the grid again on each template change and rebuilds the lines at once.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            bitGrid = GetTemplateChild("BitGrid") as Grid;
            if (bitGrid == null)
                throw new System.NullReferenceException("Template part 'BitGrid' not available!");

            UpdateBits();
        }

        /// <summary>
        /// Rebuilds the grid's rows and lines from scratch. A BitCount of N gives N equal star rows
        /// with N-1 separators, framed by pixel rows as high as the top and bottom border.
        /// </summary>
        protected virtual void UpdateBits()
        {
            // Any property change that comes before the template is applied is ignored here;
            // OnApplyTemplate draws later.
            if (bitGrid == null)
                return;

            bitGrid.Children.Clear();
            bitGrid.RowDefinitions.Clear();

            // A single bit, zero or a negative count needs no separators, so the grid stays empty.
            if (BitCount <= 1)
                return;

            // Row 0 pads by the top border, so the first line always goes in row 2 after the first
            // star row.
            bitGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BorderThickness.Top, GridUnitType.Pixel) });
            // Tracks the next free row index; for BitCount 3 the rows are pad, star, line, star,
            // line, star, pad.
            var i = 1;
            for (var b = 0; b < BitCount - 1; b++)
            {
                if (i == 1)
                {
                    bitGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    i++;
                }

                // Auto height lets each separator row take only the height of its stroke.
                bitGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                var lineV = new Line
                {
                    SnapsToDevicePixels = true,
                    Stretch = Stretch.Fill,
                    X1 = 1
                };
                // The bindings keep existing lines in step with the stroke properties, beyond the
                // full rebuild on each change.
                lineV.SetBinding(Line.StrokeProperty, new Binding("BitStroke") { Source = this });
                lineV.SetBinding(Line.StrokeThicknessProperty, new Binding("BitStrokeThickness") { Source = this });
                lineV.SetBinding(Line.StrokeDashArrayProperty, new Binding("BitStrokeDashArray") { Source = this });
                lineV.SetBinding(Line.OpacityProperty, new Binding("BitStrokeOpacity") { Source = this });
                Grid.SetRow(lineV, i);
                bitGrid.Children.Add(lineV);
                i++;

                bitGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                i++;
            }

            bitGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BorderThickness.Bottom, GridUnitType.Pixel) });
        }

        /// <summary>
        /// Every bit property change does a full rebuild of the grid.
        /// </summary>
        private static void BitViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as BitAreaBox;
            control?.UpdateBits();
        }
    }
}
