// Stand-in for the commercial Syncfusion WPF shared controls (not served): only the members this code calls.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared
{
    /// <summary>
    /// A number box: a text box showing <see cref="Value"/> in the given number format; text that is a number sets the value.
    /// </summary>
    public class UpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(UpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((UpDown)d).ShowValue()));

        private NumberFormatInfo numberFormatInfo = NumberFormatInfo.CurrentInfo;

        public UpDown()
        {
            this.TextChanged += (sender, e) =>
            {
                if (double.TryParse(this.Text, NumberStyles.Float, this.numberFormatInfo, out double value) && value != this.Value)
                {
                    this.Value = value;
                }
            };
        }

        public double? Value
        {
            get => (double?)this.GetValue(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        public NumberFormatInfo NumberFormatInfo
        {
            get => this.numberFormatInfo;
            set
            {
                this.numberFormatInfo = value ?? NumberFormatInfo.CurrentInfo;
                this.ShowValue();
            }
        }

        private void ShowValue()
        {
            string text = this.Value.HasValue ? this.Value.Value.ToString("N", this.numberFormatInfo) : string.Empty;
            if (this.Text != text && !(double.TryParse(this.Text, NumberStyles.Float, this.numberFormatInfo, out double shown) && shown == this.Value))
            {
                this.Text = text;
            }
        }
    }
}
