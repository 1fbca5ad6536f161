/*
 * Immutable stop settings for one safety space, keyed by space number. They record whether to stop
 * at the space boundaries and whether to stop while the mastering test is not yet done.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceStoppingDto : ISafetySpaceStoppingDto
    {
        public SafetySpaceStoppingDto(
            UInt32 spaceNumber,
            Boolean stopAtBoundaries,
            Boolean stopIfMasteringTestNotYetDone)
        {
            SpaceNumber = spaceNumber;
            StopAtBoundaries = stopAtBoundaries;
            StopIfMasteringTestNotYetDone = stopIfMasteringTestNotYetDone;
        }

        public UInt32 SpaceNumber { get; }

        public Boolean StopAtBoundaries { get; }

        public Boolean StopIfMasteringTestNotYetDone { get; }
    }
}
