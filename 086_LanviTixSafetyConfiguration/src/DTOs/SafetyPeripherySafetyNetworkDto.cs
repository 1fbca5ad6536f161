/*
 * An immutable struct with an IP address, a date and a time, all kept as strings.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

namespace LanviTix.SafetyConfiguration.DTOs
{
    public readonly struct SafetyPeripherySafetyNetworkDto : ISafetyPeripherySafetyNetworkDto
    {
        public SafetyPeripherySafetyNetworkDto(string ipAddress, 
                                               string snnDate,
                                               string snnTime)
        {
            // Any of the three may be null, because DtoExtensions passes null when the model value
            // is missing.
            IpAddress = ipAddress;
            SnnDate = snnDate;
            SnnTime = snnTime;
        }

        public string IpAddress { get; }
        public string SnnDate { get; }
        public string SnnTime { get; }
    }
}
