/*
 * Device settings with change notification and disposal. The IP address, gateway and subnet mask
 * are read-only strings. ApplyGateway and ApplySubnetmask take new strings, CheckIsValid and
 * Modified return flags, and Apply takes no arguments.
 */
using System;
using System.ComponentModel;

namespace BelneVel.Dtms.Profinet.UserInterface.DeviceSettings.DeviceSettingsTable.Interfaces
{
    public interface IProfinetDeviceSettings : INotifyPropertyChanged, IDisposable
    {
        ushort DeviceId { get; }
        string DisplayDeviceName { get; }
        string Gateway { get; }
        string IPAddress { get; }
        bool IsActive { get; }
        string Subnetmask { get; }

        void Apply();
        void ApplyGateway(string gateway);
        void ApplySubnetmask(string subnetmask);
        bool CheckIsValid();
        bool Modified { get; }
    }
}
