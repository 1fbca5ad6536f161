/*
 * Chooses the button template for each action in the dialog's button list by comparing its
 * ControlType with the ActionItemControlType strings.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Properties.Dialogs.Actions;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Dialogs.PropertyBoxDialog.TemplateSelectors
{
  public class PropertyBoxDialogTemplateSelector : DataTemplateSelector
  {
    public DataTemplate SvgImageButtonDataTemplate { get; set; }
    public DataTemplate TextButtonDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Items that are not actions, and unknown control types, get null, so no template is chosen
      // for them.
      if (!(item is IActionItem actionItem))
      {
        return null;
      }

      if (actionItem.ControlType == ActionItemControlType.TextButton)
      {
        return TextButtonDataTemplate;
      }

      if (actionItem.ControlType == ActionItemControlType.SvgImageButton)
      {
        return SvgImageButtonDataTemplate;
      }

      return null;
    }
  }

}
