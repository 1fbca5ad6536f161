/*
 * A port view model that stands in for a group of device ports rather than one real port. It has
 * no owner, keeps the given ports in an observable collection, and shows one fixed resource text
 * as both its name and its full name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.Resources;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    public class AlternatingPortViewModel : PortViewModel, IAlternatingPortViewModel
    {
        public AlternatingPortViewModel(IEnumerable<IDevicePortViewModel> connectedDevicePorts) : base(null)
        {
            // The constructor copies the sequence once, so later changes to the caller's
            // enumerable do not appear in this collection.
            ConnectedDevicePorts = new ObservableCollection<IDevicePortViewModel>(connectedDevicePorts);
        }

        public ObservableCollection<IDevicePortViewModel> ConnectedDevicePorts { get; }

        public string FullName => Name;

        public string Name => BaseWrapperDtmResources.TopologyTableEditor_AlternatingPartner;
    }
}
