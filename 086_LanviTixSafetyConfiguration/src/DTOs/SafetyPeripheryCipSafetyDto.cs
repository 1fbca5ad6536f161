/*
 * An immutable struct that holds a Cip safety checksum and its timestamp, which DtoExtensions
 * fills from the model's LastChanged value.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

namespace LanviTix.SafetyConfiguration.DTOs
{
    public readonly struct SafetyPeripheryCipSafetyDto : ISafetyPeripheryCipSafetyDto
    {        
        public SafetyPeripheryCipSafetyDto(string checksum, System.DateTime timestamp)
        {
            Checksum = checksum;
            Timestamp = timestamp;
        }

        public string Checksum { get; }

        public System.DateTime Timestamp { get; }
    }
}
