namespace LanviTix.Programming.Ui.Selectors
{
  using Grouping;
  using System.Windows;
  using System.Windows.Controls;

  public class StatementsRootTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Gets or sets the statement template.
    /// </summary>
    public DataTemplate StatementTemplate { get; set; }

        /// <summary>
        /// Gets or sets the group template.
        /// </summary>
        public DataTemplate GroupTemplate { get; set; }

        /// <summary>
        /// Gets or sets the separator template.
        /// </summary>
        public DataTemplate SeparatorTemplate { get; set; }

        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Picks the template by the view model's type. Items of any other type, or an unset template
      // property, yield null, so WPF uses its default templating.
      if (item is StatementMenuItemViewModel)
      {
        return this.StatementTemplate;
      }
      else if (item is StatementMenuGroupViewModel)
      {
        return this.GroupTemplate;
      }
      else if (item is StatementMenuSeparatorViewModel)
      {
        return this.SeparatorTemplate;
      }

      return null;
    }
  }
}
