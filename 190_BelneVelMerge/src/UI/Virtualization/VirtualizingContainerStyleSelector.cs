/*
 * Picks HeaderStyle for the header node and DefaultStyle otherwise. Each item must be a
 * WrappedMergeNode, or the cast throws.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Merge.UI.Virtualization
{
	public class VirtualizingContainerStyleSelector : StyleSelector
	{
		public Style DefaultStyle { get; set; }


		public Style HeaderStyle { get; set; }


		public override Style SelectStyle(object item, DependencyObject container)
		{
			return ((WrappedMergeNode) item).IsHeaderNode ? HeaderStyle : DefaultStyle;
		}
	}
}
