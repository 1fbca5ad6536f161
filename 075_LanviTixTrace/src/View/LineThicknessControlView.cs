/*
 * A control that exposes a bindable line Weight (default 2) and LineColor. Two buttons step Weight
 * down or up by 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanviTix.Trace.View
{
    public partial class LineThicknessControlView : UserControl
    {
        public static readonly DependencyProperty WeightProperty = DependencyProperty.Register("Weight", typeof(double), typeof(LineThicknessControlView), new FrameworkPropertyMetadata(2d));
        public static readonly DependencyProperty LineColorProperty = DependencyProperty.Register("LineColor", typeof(Color), typeof(LineThicknessControlView), new FrameworkPropertyMetadata(Color.FromRgb(0x69, 0x69, 0x69)));

        public LineThicknessControlView() => InitializeComponent();

        public double Weight
        {
            get => (double)GetValue(WeightProperty);
            set => SetValue(WeightProperty, value);
        }

        public Color LineColor
        {
            get => (Color)GetValue(LineColorProperty);
            set => SetValue(LineColorProperty, value);
        }

        /// <summary>
        /// Values above 1 drop by one and values at or below 1 become 1. So 2 gives 1 and stays 1,
        /// while 1.5 gives 0.5.
        /// </summary>
        private void DecreaseButton_OnClick(object sender, RoutedEventArgs e)
        {
            var weight = Weight > 1 ? Weight - 1 : 1;
            // SetCurrentValue changes the value without replacing an existing binding on Weight.
            this.SetCurrentValue(WeightProperty, weight);
        }

        /// <summary>
        /// Values below 10 rise by one and values at or above 10 become 10. So 9 gives 10 and stays
        /// 10, while 9.5 gives 10.5.
        /// </summary>
        private void IncreaseButton_OnClick(object sender, RoutedEventArgs e)
        {
            var weight = Weight < 10 ? Weight + 1 : 10;
            this.SetCurrentValue(WeightProperty, weight);
        }
    }
}
