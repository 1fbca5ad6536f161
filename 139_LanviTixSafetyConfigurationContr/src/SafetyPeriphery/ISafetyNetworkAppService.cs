/*
 * Reads and sets a controller's safety network settings; the IP address, Snn date and Snn time are
 * all passed as strings, and ISafetyNetworkDataValidationInfo holds a string validation result for
 * each of the three.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{ 
    public interface ISafetyNetworkAppService
    {
        event EventHandler<PeripheryDataEventArgs> SafetyNetworkIpAddressChanged;

        event EventHandler<PeripheryDataEventArgs> SafetyNetworkSnnChanged;

        ISafetyPeripherySafetyNetworkDto GetSafetyNetworkDto(string controllerId);

        void SetSafetyNetworkIpAddress(string ipAddress, string controllerId);

        void SetSafetyNetworkSnnDate(string date, string controllerId);

        void SetSafetyNetworkSnnTime(string time, string controllerId);
    }
}
