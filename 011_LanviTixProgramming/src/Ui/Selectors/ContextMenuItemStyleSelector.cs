namespace LanviTix.Programming.Ui.Selectors
{
  using System.Windows;
  using System.Windows.Controls;

  internal class ContextMenuItemStyleSelector : StyleSelector
  {
    /// <summary>
    /// Gets or sets the menu item style.
    /// </summary>
    public Style MenuItemStyle { get; set; }

    /// <summary>
    /// Gets or sets the separator style.
    /// </summary>
    public Style SeparatorStyle { get; set; }

    /// <inheritdoc />
    public override Style SelectStyle(object item, DependencyObject container)
    {
      // An unset style falls back to the base selector, which gives no style. Items of other types
      // get the base result too.
      if (item is MenuItem)
      {
        return this.MenuItemStyle ?? base.SelectStyle(item, container);
      }
      else if (item is Separator)
      {
        return this.SeparatorStyle ?? base.SelectStyle(item, container);
      }

      return base.SelectStyle(item, container);
    }
  }
}
