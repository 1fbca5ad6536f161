/*
 * Ties the EtherCAT topology editor to its communication DTM. The constructor builds the device
 * catalog, then the offline-connection synchronizer on top of that catalog, and subscribes to the
 * DTM's user-interface-detached event. When the detached interface is exactly the communication
 * settings type, the view model disposes itself. That unsubscribes first, then disposes the
 * synchronizer before the catalog. ApplyChanges writes edits back only while the whole catalog is
 * valid.
 */
using BelneVel.CoreUtil.Windows;
using System;
using System.Linq;
using System.Windows.Input;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    public class EtherCatTopologyEditorViewModel : NotifyPropertyChanged, IEtherCatTopologyEditorViewModel
    {
        private readonly IEtherCatCommunicationDtm ethercatCommunicationDtm;
        private CommunicationState communicationState;


        public EtherCatTopologyEditorViewModel(IEtherCatCommunicationDtm ethercatCommunicationDtm, ITopologyServices topologyServices, Action refreshTopology)
        {
            this.ethercatCommunicationDtm = ethercatCommunicationDtm;
            // The catalog must exist first because the synchronizer takes it as an argument.
            DevicesCatalog = new EtherCatDeviceViewModelsCatalog(topologyServices, ethercatCommunicationDtm, this);
            OfflineConnectionsChangedNotifier = new EtherCatOfflineConnectionsSynchronizer(topologyServices, DevicesCatalog, refreshTopology);
            SubscribeToEtherCatCommunicationDtmEvents();
        }


        public CommunicationState CommunicationState
        {
            get => communicationState;
            private set
            {
                communicationState = value;
                FirePropertyChanged(() => CommunicationState);
            }
        }

        public IDeviceViewModelsCatalog DevicesCatalog { get; }

        public IPortConnectionsSynchronizer OfflineConnectionsChangedNotifier { get; }

        public void ApplyChanges()
        {
            // An invalid catalog blocks every write-back, so no single device is applied while any
            // part of the catalog is invalid.
            if(!DevicesCatalog.IsValid)
                return;

            // Only visible devices of the configured type that report Modified are applied.
            foreach (ConfiguredDeviceViewModel cd in DevicesCatalog.VisibleDevices.OfType<ConfiguredDeviceViewModel>().Where(cd => cd.Modified))
                cd.ApplyChanges();

        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected static void UpdateCommandBindings()
        {
            // Asks WPF to re-evaluate command CanExecute states, with the call passed through
            // DispatcherInvoker.
            DispatcherInvoker.Invoke(new Action(CommandManager.InvalidateRequerySuggested));
        }


        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing first stops further detach events from reaching Dispose during
            // teardown. The synchronizer is disposed before the catalog it was built on.
            if (disposing) {
                UnsubscribeFromEtherCatCommunicationDtmEvents();
                OfflineConnectionsChangedNotifier?.Dispose();
                DevicesCatalog?.Dispose();
            }
        }

        private void EthercatCommunicationDtmOnUserInterfaceDetached(object sender, DtmUserInterfaceEventArgs dtmUserInterfaceEventArgs)
        {
            // The comparison is by exact type, so a subclass of the settings interface does not
            // trigger disposal.
            if(dtmUserInterfaceEventArgs.UserInterface.GetType() != typeof(EtherCatCommunicationSettings))
                return;

            Dispose();
        }

        private void SubscribeToEtherCatCommunicationDtmEvents()
        {
            ethercatCommunicationDtm.UserInterfaceDetached += EthercatCommunicationDtmOnUserInterfaceDetached;
        }

        private void UnsubscribeFromEtherCatCommunicationDtmEvents()
        {
            ethercatCommunicationDtm.UserInterfaceDetached -= EthercatCommunicationDtmOnUserInterfaceDetached;
        }

    }




}
