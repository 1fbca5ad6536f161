/*
 * Control that shows an SVG by source string through its default style and is marked obsolete with
 * a pointer to its replacement. Its only code path runs in the designer, where it swaps in a
 * placeholder.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LanviTix.Utils.Ui
{
    [System.Obsolete("use shared:SvgImage instead")]
    public class SvgIcon : Control
    {
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(string), typeof(SvgIcon), new PropertyMetadata(null));

        static SvgIcon() => DefaultStyleKeyProperty.OverrideMetadata(typeof(SvgIcon), new FrameworkPropertyMetadata(typeof(SvgIcon)));

        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public override void OnApplyTemplate()
        {
            // At run time the override does nothing, and the template alone decides what is shown.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // Direct cast: a part with this name but of another type throws instead of being
                // skipped.
                var contentControl = (ContentControl)GetTemplateChild("contentControl");
                if (contentControl != null)
                {
                    contentControl.Content = new Ellipse
                    {
                        Fill = Brushes.Pink,
                        Stroke = Brushes.DeepPink,
                        StrokeThickness = 1
                    };
                }
            }
        }
    }
}
