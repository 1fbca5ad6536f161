/*
 * Chooses the node template in the topology editor by device view model type: virtual devices get
 * their own template, while configured and other communication devices share one.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View.Selectors
{
  public class NodeContentTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// The private getter lets the template be set from XAML or code, but only this selector reads
    /// it.
    /// </summary>
    public DataTemplate ConfiguredDeviceDataTemplate { private get; set; }

    public DataTemplate VirtualDeviceDataTemplate { private get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // virtual has to preceed configured (virtual implements ICommunicationDeviceViewModel)
      if (item is VirtualDeviceViewModel)
        return VirtualDeviceDataTemplate;

      if ((item is ConfiguredDeviceViewModel) || (item is ICommunicationDeviceViewModel))
        return ConfiguredDeviceDataTemplate;

      // Any other item gets no template from this selector.
      return null;
    }
  }
}
