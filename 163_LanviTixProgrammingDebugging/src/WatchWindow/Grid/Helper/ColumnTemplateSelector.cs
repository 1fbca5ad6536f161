/*
 * Picks the cell DataTemplate for a grid row by the row's runtime type, with one template property
 * per row kind, set from XAML. Null or unrecognised items fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Programming.Debugging.WatchWindow.Grid.Rows;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Helper
{
    internal class ColumnTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate AddVariableViewModelDummyTemplate { get; set; }

        public DataTemplate ComponentViewModelTemplate { get; set; }

        public DataTemplate LazyLoadingComponentViewModelTemplate { get; set; }

        public DataTemplate VariableViewModelTemplate { get; set; }

        #endregion

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                // The type tests run in order and the first match wins. Moving the ComponentRow
                // test above the LazyLoadingComponentRow test would change the result for any row
                // that is both. A template property left unset makes its branch return null
                // instead of reaching the fallback.
                if (item is VariableRow)
                {
                    return VariableViewModelTemplate;
                }

                if (item is LazyLoadingComponentRow)
                {
                    return LazyLoadingComponentViewModelTemplate;
                }

                if (item is ComponentRow)
                {
                    return ComponentViewModelTemplate;
                }

                if (item is AddVariableViewRow)
                {
                    return AddVariableViewModelDummyTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
