/*
 * Gives bookmark rows a fixed template named defaultTemplate and leaves every other item to the
 * base selector.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Editors.Common
{
	public class EditableCellSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is Bookmarks.BookmarkViewModel)
			{
				// FindResource searches from the container up through its ancestors and
				// application resources, and throws if no resource has this key.
				return GetDataTemplate(container as FrameworkElement, "defaultTemplate");
			}
			return base.SelectTemplate(item, container);
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		protected virtual DataTemplate GetDataTemplate(FrameworkElement fe, string templateKey)
		{
			return fe.FindResource(templateKey) as DataTemplate;
		}
	}
}
