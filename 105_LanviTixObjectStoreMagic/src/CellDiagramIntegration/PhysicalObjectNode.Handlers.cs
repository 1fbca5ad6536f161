using System.ComponentModel;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
  public sealed partial class PhysicalObjectNode
  {
    /// <summary>
    /// A change of the physical object or of the component's name or category refreshes the node.
    /// </summary>
    private void PhysicalObjectOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.InvokeNodeChanged(this, e.PropertyName);
    }
  }
}
