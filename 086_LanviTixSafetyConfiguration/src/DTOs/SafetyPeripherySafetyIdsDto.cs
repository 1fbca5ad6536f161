/*
 * An immutable struct that pairs two safety IDs with their active flags, which DtoExtensions fills
 * from ISafetyIdData.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery;

namespace LanviTix.SafetyConfiguration.DTOs
{
    public readonly struct SafetyPeripherySafetyIdsDto : ISafetyPeripherySafetyIdsDto
    {
        public SafetyPeripherySafetyIdsDto(uint etherCatSafetyId, 
                                           uint profiNetSafetyId,
                                           bool ethercatIsActive,
                                           bool profinetIsActive)
        {
            // Receives the model's FsoeId, and ProfiNetSafetyId receives ProfisafeId. The two
            // active flags follow the same pairing.
            EtherCatSafetyId = etherCatSafetyId;
            ProfiNetSafetyId = profiNetSafetyId;
            EthercatIsActive = ethercatIsActive;
            ProfinetIsActive = profinetIsActive;
        }

        public uint EtherCatSafetyId { get; }

        public uint ProfiNetSafetyId { get; }

        public bool EthercatIsActive { get; }

        public bool ProfinetIsActive { get; }
    }
}
