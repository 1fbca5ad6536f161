/*
 * Chooses the cell template for a port row: a ProfinetConfiguredPortViewModel gets the
 * configured-port template, and any other item, null included, gets the virtual-port template.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.View.Selectors
{
  public class PortCellTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// The getters are private, so these templates can be set but not read back. If a template is
    /// never set, SelectTemplate returns null for that case.
    /// </summary>
    public DataTemplate ConfiguredPortDataTemplate { private get; set; }
    public DataTemplate VirtualPortDataTemplate { private get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (!(item is ProfinetConfiguredPortViewModel))
      {
        return VirtualPortDataTemplate;
      }

      return ConfiguredPortDataTemplate;
    }
  }
}
