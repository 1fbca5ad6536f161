using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.ByteArea
{
	/// <summary>
	/// Shows a <see cref="ByteAreas"/> model: its caption, then each input and each output bundle with
	/// its caption and one row per byte area of its left and right column (address and signals).
	/// </summary>
	public class ByteAreasListView : UserControl
	{
		public static readonly DependencyProperty AreasProperty =
			DependencyProperty.Register("Areas", typeof(ByteAreas), typeof(ByteAreasListView),
				new PropertyMetadata(null, (d, e) => ((ByteAreasListView)d).Rebuild()));

		private readonly StackPanel panel = new StackPanel();

		public ByteAreasListView()
		{
			this.Content = new ScrollViewer { Content = this.panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		}

		/// <summary>
		/// The byte areas shown; null shows nothing.
		/// </summary>
		public ByteAreas Areas
		{
			get { return (ByteAreas)this.GetValue(AreasProperty); }
			set { this.SetValue(AreasProperty, value); }
		}

		private void Rebuild()
		{
			this.panel.Children.Clear();
			ByteAreas areas = this.Areas;
			if (areas == null)
			{
				return;
			}

			this.panel.Children.Add(new System.Windows.Controls.TextBlock { Text = areas.Caption, FontWeight = FontWeights.Bold });
			this.AddBundles(areas.Inputs);
			this.AddBundles(areas.Outputs);
		}

		private static UIElement AreaRow(ByteArea area)
		{
			var names = new List<string>();
			foreach (Signal signal in area.Signals)
			{
				names.Add(signal.ToString());
			}

			return new System.Windows.Controls.TextBlock
			{
				Text = area.Address + "  " + string.Join(", ", names),
				Background = area.Background,
				Foreground = area.Foreground ?? SystemColors.ControlTextBrush,
				Opacity = area.Opacity,
				Margin = new Thickness(8, 0, 0, 0),
			};
		}

		private void AddBundles(IList<ByteAreaBundle> bundles)
		{
			if (bundles == null)
			{
				return;
			}

			foreach (ByteAreaBundle bundle in bundles)
			{
				this.panel.Children.Add(new System.Windows.Controls.TextBlock { Text = bundle.Caption });
				foreach (ByteArea area in bundle.LeftItems)
				{
					this.panel.Children.Add(AreaRow(area));
				}

				foreach (ByteArea area in bundle.RightItems)
				{
					this.panel.Children.Add(AreaRow(area));
				}
			}
		}
	}
}
