/*
 * Immutable general settings of one safety space, keyed by space number: its activation mode,
 * whether it is a protected space, its range type and its name. The constructor stores every value
 * as given, a null name included.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceDto : ISafetySpaceDto
    {
        public SafetySpaceDto(
            UInt32 spaceNumber,
            SpaceActivation activation,
            Boolean isProtectedSpace,
            SpaceRangeType rangeType,
            String spaceName)
        {
            Activation = activation;
            IsProtectedSpace = isProtectedSpace;
            RangeType = rangeType;
            SpaceName = spaceName;
            SpaceNumber = spaceNumber;
        }

        public SpaceActivation Activation { get; }

        public Boolean IsProtectedSpace { get; }

        public SpaceRangeType RangeType { get; }

        public String SpaceName { get; }

        public UInt32 SpaceNumber { get; }
    }
}
