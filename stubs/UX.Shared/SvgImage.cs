// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows;
using System.Windows.Controls;

namespace TelveVo.UX.Shared
{
    /// <summary>Shows a vector image; here drawing is left to the real control.</summary>
    public partial class SvgImage : Control
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(string), typeof(SvgImage), new PropertyMetadata(null));

        /// <summary>The path of the vector image.</summary>
        public string Source
        {
            get => (string)this.GetValue(SourceProperty);
            set => this.SetValue(SourceProperty, value);
        }

        /// <summary>The path of the SVG file shown (another name of <see cref="Source"/>).</summary>
        public string SvgSource
        {
            get => this.Source;
            set => this.Source = value;
        }
    }
}
