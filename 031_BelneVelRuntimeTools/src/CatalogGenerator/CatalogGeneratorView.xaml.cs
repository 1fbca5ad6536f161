/*
 * Window shell that loads its XAML layout and binds every control to the catalog generator view
 * model passed in.
 */
using System.Windows;

namespace BelneVel.RuntimeTools.CatalogGenerator
{
	/// <summary>
	/// Interaction logic for CatalogGeneratorView.xaml
	/// </summary>
	public partial class CatalogGeneratorView : Window
	{
		public CatalogGeneratorView(CatalogGeneratorViewmodel viewmodel)
		{
			this.InitializeComponent();
			this.DataContext = viewmodel;
		}
	}
}
