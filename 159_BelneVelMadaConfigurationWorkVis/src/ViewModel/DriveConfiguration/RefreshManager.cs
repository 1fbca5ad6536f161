using System;
using System.ComponentModel;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration
{
    /// <summary>
    /// Passes refresh requests of the cabinet view on; a change of the visibility filter asks for the nodes only.
    /// While UpdateEnabled is false the receiver skips its refresh.
    /// </summary>
    public class RefreshManager : IDisposable
    {
        private readonly DriveConfigurationFilter filter;

        public RefreshManager(IDeviceController controller, IAtomsServices atomsServices, IDeviceControllerServices deviceControllerServices, DriveConfigurationFilter filter)
        {
            this.filter = filter;
            if (filter != null)
            {
                filter.PropertyChanged += OnFilterChanged;
            }
        }

        public event EventHandler<RefreshRequestedEventArgs> RefreshRequested;

        public bool UpdateEnabled { get; set; } = true;

        public void Refresh(string reason)
        {
            RefreshRequested?.Invoke(this, new RefreshRequestedEventArgs(reason, false));
        }

        public void Dispose()
        {
            if (filter != null)
            {
                filter.PropertyChanged -= OnFilterChanged;
            }
        }

        private void OnFilterChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshRequested?.Invoke(this, new RefreshRequestedEventArgs("FilterChanged:" + e.PropertyName, true));
        }
    }
}
