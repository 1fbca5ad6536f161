/*
 * Popup row for a completion item; it sets itself as DataContext before loading its XAML, so the
 * markup binds to its own Text and HintPath.
 */
using System.Windows.Controls;

namespace BelneVel.Debugging.CodeCompletion
{
	/// <summary>
	/// Interaction logic for CompletionItemContent.xaml
	/// </summary>
	public partial class CompletionItemContent : UserControl
	{
		public string Text { get; set; }
		public string HintPath { get; set; }

		public CompletionItemContent(string text, string hintPath)
		{
			Text = text;
			HintPath = hintPath;
			DataContext = this;
			InitializeComponent();
		}
	}
}
