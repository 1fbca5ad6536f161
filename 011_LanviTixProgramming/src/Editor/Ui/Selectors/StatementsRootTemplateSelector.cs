/*
 * Picks one of three templates, each set from outside, according to the type of a statement menu
 * item: statement, group or separator.
 */
namespace LanviTix.Programming.Editor.Ui.Selectors
{
	using System.Windows;
	using System.Windows.Controls;
	using LanviTix.Programming.Grouping;

	public class StatementsRootTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StatementTemplate
        {
            get;
            set;
        }

        public DataTemplate GroupTemplate
        {
            get;
            set;
        }

        public DataTemplate SeparatorTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is StatementMenuItemViewModel)
            {
                return StatementTemplate;
            }

            if (item is StatementMenuGroupViewModel)
            {
                return GroupTemplate;
            }

            if (item is StatementMenuSeparatorViewModel)
            {
                return SeparatorTemplate;
            }

            // For any other item, and for any template left unset, null is returned, leaving the
            // choice to WPF's normal template lookup.
            return null;
        }
    }
}
