/*
 * Code-behind that exposes the how-to view's description text, tooltip and image as string
 * properties, which read from and write straight into the named XAML controls.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UX.LanviTix.ProcessLayer.Common.General.Views
{
	public partial class HowToView
	{
		private string _howToImagePath;

		public HowToView()
		{
			InitializeComponent();
		}

		public string HowToDescription
		{
			get => HowToViewDescription.Text;
			set => HowToViewDescription.Text = value;
		}

		public string HowToImagePath
		{
			get => _howToImagePath;
			set
			{
				_howToImagePath = value;
				// The path is parsed as an absolute URI, so a relative or malformed path throws on
				// assignment.
				HowToViewImage.Source = new BitmapImage(new Uri(_howToImagePath));
			}
		}

		public string HowToTooltip
		{
			get => HowToViewTooltip.Content.ToString();
			set => HowToViewTooltip.Content = value;
		}
	}
}
