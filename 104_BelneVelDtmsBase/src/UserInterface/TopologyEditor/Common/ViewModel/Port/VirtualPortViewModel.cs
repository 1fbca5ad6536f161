/*
 * Device port that can be deleted only while its owner is a VirtualDeviceViewModel; deletion asks
 * the owner, through IVirtualDeviceViewModel, to find and remove this port.
 */
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    using Device;
    using Interfaces;

    public abstract class VirtualPortViewModel
        : DevicePortViewModel
    {
        #region Construction

        protected VirtualPortViewModel(
            ITopologyServices topologyServices,
            IDeviceViewModelBase ownerDevice,
            IPortIdentification portIdentification)
            : base(topologyServices, ownerDevice, portIdentification)
        {
        }

        #endregion

        #region Methods

        protected override bool CanDeletePortCommandExecute(object obj)
        {
            // Enablement checks the concrete VirtualDeviceViewModel class.
            return this.OwnerDevice is VirtualDeviceViewModel;
        }

        /// <summary>
        /// Casts to the IVirtualDeviceViewModel interface and does nothing when the owner does not
        /// implement it.
        /// </summary>
        protected override void OnDeletePortCommandExecute(object obj)
        {
            (this.OwnerDevice as IVirtualDeviceViewModel)?.FindAndRemovePort(this);
        }

        #endregion
    }
}
