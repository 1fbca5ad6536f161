// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>Shows the coordinates under the mouse, as the text mappings write them.</summary>
    public class CursorCoordinateGraph : Canvas, IPlotterElement
    {
        private readonly TextBlock text = new TextBlock();

        public CursorCoordinateGraph()
        {
            this.Children.Add(this.text);
            this.Background = System.Windows.Media.Brushes.Transparent;
        }

        public Func<double, string> XTextMapping { get; set; } = x => x.ToString("N2");

        public Func<double, string> YTextMapping { get; set; } = y => y.ToString("N2");

        public void OnPlotterAttached(ChartPlotter plotter)
        {
        }

        public void OnPlotterDetaching(ChartPlotter plotter)
        {
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            this.text.Text = this.XTextMapping(position.X) + "; " + this.YTextMapping(this.ActualHeight - position.Y);
            SetLeft(this.text, position.X + 8);
            SetTop(this.text, position.Y + 8);
        }
    }
}
