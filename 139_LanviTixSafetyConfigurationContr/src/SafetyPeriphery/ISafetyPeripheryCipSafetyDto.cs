/*
 * Checksum string and timestamp returned by ICipSafetyAppService for one controller.
 */
using System;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyPeriphery
{
    public interface ISafetyPeripheryCipSafetyDto
    {
        string Checksum { get; }

        DateTime Timestamp { get; }
    }
}
