using System.ComponentModel;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public partial class ControllerNode
  {
    /// <summary>
    /// A change of the component's name or category refreshes the node.
    /// </summary>
    private void SimComponent_OnPropertyContainerChanged(object sender, PropertyChangedEventArgs e)
    {
      this.InvokeNodeChanged(this, e.PropertyName);
    }

    /// <summary>
    /// A change of the controller refreshes the node.
    /// </summary>
    private void DeviceControllerOnObjectChanged(object sender, PropertyChangedEventArgs e)
    {
      this.InvokeNodeChanged(this, e.PropertyName);
    }

    /// <summary>
    /// An option added to or removed from the controller refreshes the node, whose children list the options.
    /// </summary>
    private void OptionsListChanged(object sender, ListChangedEventArgs e)
    {
      this.InvokeNodeChanged(this, "Options");
    }
  }
}
