/*
 * Immutable velocity setting for one safety space, keyed by space number. It holds the maximum
 * velocity as a value object together with its SpaceVMaxValidIf setting, and the constructor
 * stores both as given.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceVelocityDto : ISafetySpaceVelocityDto
    {
        public SafetySpaceVelocityDto(
            UInt32 spaceNumber,
            IValueObject<Double> maximumVelocity,
            SpaceVMaxValidIf maximumVelocityValidIf)
        {
            MaximumVelocity = maximumVelocity;
            MaximumVelocityValidIf = maximumVelocityValidIf;
            SpaceNumber = spaceNumber;
        }

        public IValueObject<Double> MaximumVelocity { get; }

        public SpaceVMaxValidIf MaximumVelocityValidIf { get; }

        public UInt32 SpaceNumber { get; }
    }
}
