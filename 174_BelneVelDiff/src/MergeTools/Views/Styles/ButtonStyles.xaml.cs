using System.Windows;

namespace BelneVel.Diff.MergeTools.Views.Styles
{
	/// <summary>
	/// Interaction logic for ButtonStyles.xaml
	/// </summary>
	public partial class ButtonStyles : ResourceDictionary
	{
	}
}
