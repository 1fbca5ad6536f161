/*
 * Chooses a row template for the variables grid by view-model type, from four templates assigned
 * to the selector. Tests run in order and the first match wins, so the order decides for an item
 * matching more than one; null or unmatched items fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Debugging.Grid
{
	public class ColumnTemplateSelector : DataTemplateSelector
	{
		public DataTemplate AddVariableViewModelDummyTemplate { get; set; }
		public DataTemplate ComponentViewModelTemplate { get; set; }
		public DataTemplate LazyLoadingComponentViewModelTemplate { get; set; }
		public DataTemplate VariableViewModelTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item != null)
			{
				if (item is VariableViewModel)
					return VariableViewModelTemplate;
				if (item is LazyLoadingComponentViewModel)
					return LazyLoadingComponentViewModelTemplate;
				if (item is ComponentViewModel)
					return ComponentViewModelTemplate;
				if (item is AddVariableViewModelDummy)
					return AddVariableViewModelDummyTemplate;
			}

			return base.SelectTemplate(item, container);
		}
	}
}
