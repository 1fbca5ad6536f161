/*
 * Chooses the template for a topology tree cell. Device and virtual-device view models get the
 * device template, and every other item, null included, is handled as a port. For ports, the
 * nested PortCellTemplateSelector is used when one is set, so configured and virtual ports can get
 * separate templates.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyTableEditor.View.Selectors
{
  public class TopologyTreeViewCellTemplateSelector : DataTemplateSelector
  {
    public DataTemplate DeviceCellDataTemplate { private get; set; }
    public DataTemplate PortCellDataTemplate { private get; set; }
    public PortCellTemplateSelector PortCellTemplateSelector { private get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      if (!(item is IDeviceDtmViewModel<IDevicePortViewModel>) && !(item is IVirtualDeviceViewModel))
      {
        return GetPortDataTemplate(item, container);
      }

      return DeviceCellDataTemplate;
    }

    private DataTemplate GetPortDataTemplate(object item, DependencyObject container)
    {
      // With no nested selector, every port shares the single PortCellDataTemplate, whatever its
      // type.
      if (PortCellTemplateSelector == null)
      {
        return PortCellDataTemplate;
      }

      return PortCellTemplateSelector.SelectTemplate(item, container);
    }
  }
}
