/*
 * Immutable record of one safety space's origin position. It holds the X, Y and Z components as
 * value objects and the reference system they are given in, keyed by space number. As a readonly
 * struct it is copied on assignment, and a default instance has null value objects.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceCartesianOriginPositionDto : ISafetySpaceCartesianOriginPositionDto
    {
        public SafetySpaceCartesianOriginPositionDto(
            UInt32 spaceNumber,
            IValueObject<Double> originX,
            IValueObject<Double> originY,
            IValueObject<Double> originZ,
            SpaceReferenceSystem referenceSystem)
        {
            SpaceNumber = spaceNumber;
            OriginX = originX;
            OriginY = originY;
            OriginZ = originZ;
            ReferenceSystem = referenceSystem;
        }

        public IValueObject<Double> OriginX { get; }

        public IValueObject<Double> OriginY { get; }

        public IValueObject<Double> OriginZ { get; }

        public SpaceReferenceSystem ReferenceSystem { get; }

        public UInt32 SpaceNumber { get; }
    }
}
