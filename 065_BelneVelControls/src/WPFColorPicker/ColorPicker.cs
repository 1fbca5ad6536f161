/*
 * Fills a ComboBox with one bordered swatch per standard color, each swatch carrying its Color in
 * Tag. The selected swatch and SelectedColor stay in step both ways: picking a swatch sets
 * SelectedColor, and setting SelectedColor selects the first matching swatch and raises
 * SelectedColorChanged.
 */
namespace BelneVel.Controls.WPFColorPicker
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// A drop-down of the standard colors; the chosen one is <see cref="SelectedColor"/>, and each change raises
    /// <see cref="SelectedColorChanged"/>. Transparent stands for "no color".
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorPicker));

        private static readonly Color[] StandardColors =
        {
            Colors.Transparent, Colors.Black, Colors.Red, Colors.Green, Colors.Blue, Colors.Orange, Colors.Purple, Colors.Brown, Colors.Gray, Colors.DarkCyan, Colors.Magenta
        };

        public ColorPicker()
        {
            foreach (var color in StandardColors)
            {
                this.Items.Add(new Border { Width = 40, Height = 12, Background = new SolidColorBrush(color), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Tag = color });
            }

            this.SelectionChanged += (sender, e) =>
            {
                if (this.SelectedItem is Border border)
                {
                    this.SelectedColor = (Color)border.Tag;
                }
            };
            // Transparent equals the property's default, so construction triggers no change
            // callback and no SelectedColorChanged event.
            this.SelectedIndex = 0;
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add => this.AddHandler(SelectedColorChangedEvent, value);
            remove => this.RemoveHandler(SelectedColorChangedEvent, value);
        }

        public Color SelectedColor
        {
            get => (Color)this.GetValue(SelectedColorProperty);
            set => this.SetValue(SelectedColorProperty, value);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            var color = (Color)e.NewValue;
            // Setting SelectedItem raises SelectionChanged, which writes back the same color; an
            // unchanged dependency property value fires no callback, so the loop stops. A color
            // without a swatch leaves no item selected.
            picker.SelectedItem = picker.Items.OfType<Border>().FirstOrDefault(b => (Color)b.Tag == color);
            // Raised for every change, whether it came from the drop-down, from code or from a
            // binding.
            picker.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, picker));
        }
    }
}
