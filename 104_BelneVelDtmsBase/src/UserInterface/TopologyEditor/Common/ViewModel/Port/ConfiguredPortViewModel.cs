/*
 * Base for device ports whose saved partner connection can be compared with the partner currently
 * chosen offline. Modified is recalculated by CheckModified. That happens after ApplyChanges has
 * written the partner connection through the overridable hook, and whenever a
 * PartnerPortOfflineFullName change reaches OnPropertyChanged. Subclasses supply the saved partner
 * name.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port
{
    public abstract class ConfiguredPortViewModel : DevicePortViewModel, IConfiguredPortViewModel
    {
        private bool modified;

        protected ConfiguredPortViewModel(ITopologyServices topologyServices, IDeviceViewModelBase ownerDevice, IPortIdentification portIdentification)
            : base(topologyServices, ownerDevice, portIdentification)
        {
        }

        public bool Modified
        {
            get { return modified; }
            protected set
            {
                // Setting the same value returns early, so no PropertyChanged is raised for a
                // change that changes nothing.
                if (modified == value)
                {
                    return;
                }

                modified = value;
                this.FirePropertyChanged(() => Modified);
            }
        }

        public void ApplyChanges()
        {
            // The connection is written before the check, so CheckModified compares the current
            // partner name with what was just saved.
            UpdatePartnerConnectionOfTheSubmodule();
            CheckModified();
        }

        protected static PartnerConnection GetPartnerConnection(IDevicePortViewModel devicePartnerPort)
        {
            var partnerSystemTag = devicePartnerPort.OwnerDevice?.SystemTag;
            return new PartnerConnection(devicePartnerPort.OwnerDevice.StationName.DisplayName, partnerSystemTag, devicePartnerPort.Name);
        }

        protected abstract string GetSavedPartnerPortFullName();

        protected virtual void CheckModified()
        {
            var isAlternatingPort = PartnerPortOffline is AlternatingPortViewModel;
            // An alternating partner never counts as modified. Otherwise a saved name that differs
            // from PartnerPortOfflineFullName gives true, and equal names (including both null)
            // give false.
            Modified = !isAlternatingPort && (GetSavedPartnerPortFullName() != PartnerPortOfflineFullName);
        }

        protected void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            if (eventArgs.PropertyName == "PartnerPortOfflineFullName")
            {
                CheckModified();
            }
        }

        protected virtual void UpdatePartnerConnectionOfTheSubmodule()
        {
        }
    }
}
