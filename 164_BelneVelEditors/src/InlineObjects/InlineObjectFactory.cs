/*
 * Builds a panel with Ok and Cancel buttons for a folded section. Ok rewrites the section text
 * through fixed literal replacements and then calls Confirm, while Cancel only calls Cancel. Both
 * tooltips show the section text as it was when the panel was created.
 */
using BelneVel.Editors.Krl.SmartHmiView;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.InlineObjects
{
	public class InlineObjectFactory : IInlineObjectFactory
	{
		public UIElement Create(FoldingSection foldingSection, IInlineObject handler)
		{
			var panel = new DockPanel();

			var okButton = new Button() { Content = "Ok" };
			okButton.ToolTip = foldingSection.TextContent;
			okButton.Click +=
				(s, e) =>
				{
					foldingSection.TextContent = foldingSection.TextContent.Replace("100)", "55)").Replace("=100", "=55");
					handler.Confirm();
				};

			var cancelButton = new Button() { Content = "Cancel" };
			cancelButton.ToolTip = foldingSection.TextContent;
			cancelButton.Click +=
				(s, e) =>
				{
					handler.Cancel();
				};

			panel.Children.Add(okButton);
			panel.Children.Add(cancelButton);

			return panel;
		}
	}
}
