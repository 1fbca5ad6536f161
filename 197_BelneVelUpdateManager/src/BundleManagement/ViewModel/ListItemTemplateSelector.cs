using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
  /// <summary>
  /// Gives list and tree items whose item reports runtime errors (a <c>HasRuntimeErrors</c> property that is
  /// true) the error style, all others the standard style.
  /// </summary>
  public class ListItemTemplateSelector : StyleSelector
  {
    public Style StandardStyle { get; set; }

    public Style HasRuntimeErrorStyle { get; set; }

    public override Style SelectStyle(object item, DependencyObject container)
    {
      var property = item == null ? null : TypeDescriptor.GetProperties(item)["HasRuntimeErrors"];
      if (HasRuntimeErrorStyle != null && property?.GetValue(item) is bool hasErrors && hasErrors)
      {
        return HasRuntimeErrorStyle;
      }

      return StandardStyle ?? base.SelectStyle(item, container);
    }
  }
}
