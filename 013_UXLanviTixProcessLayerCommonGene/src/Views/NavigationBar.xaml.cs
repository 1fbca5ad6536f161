using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.Common.General.Views
{
	/// <summary>
	/// Represents the navigation bar with the previous and next buttons.
	/// </summary>
	public partial class NavigationBar
	{
		/// <summary>
		/// Code-behind for the navigation bar; the two icon paths pass straight through to the SVG
		/// images.
		/// </summary>
		public NavigationBar()
		{
			InitializeComponent();
		}

		public string ProcessOnIconPath
		{
			get => ProcessOnIcon.SvgSource;
			set => ProcessOnIcon.SvgSource = value;
		}

		public string ProcessOffIconPath
		{
			get => ProcessOffIcon.SvgSource;
			set => ProcessOffIcon.SvgSource = value;
		}
	}
}
