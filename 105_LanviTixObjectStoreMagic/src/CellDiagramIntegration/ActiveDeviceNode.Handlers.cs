using System.ComponentModel;

namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    public partial class ActiveDeviceNode
    {
        /// <summary>
        /// A change of the device or of the component's name or category refreshes the node.
        /// </summary>
        private void ActiveDeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvokeNodeChanged(this, e.PropertyName);
        }
    }
}
