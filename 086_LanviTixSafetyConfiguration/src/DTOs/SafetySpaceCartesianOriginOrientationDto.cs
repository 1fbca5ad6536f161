/*
 * Immutable record of one safety space's origin orientation. It holds the A, B and C components as
 * value objects and the reference system they belong to, keyed by space number. As a readonly
 * struct it is copied on assignment, and a default instance carries space 0 and null value
 * objects.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceCartesianOriginOrientationDto : ISafetySpaceCartesianOriginOrientationDto
    {
        public SafetySpaceCartesianOriginOrientationDto(
            UInt32 spaceNumber,
            IValueObject<Double> originA,
            IValueObject<Double> originB,
            IValueObject<Double> originC,
            SpaceReferenceSystem referenceSystem)
        {
            SpaceNumber = spaceNumber;
            OriginA = originA;
            OriginB = originB;
            OriginC = originC;
            ReferenceSystem = referenceSystem;
        }

        public IValueObject<Double> OriginA { get; }

        public IValueObject<Double> OriginB { get; }

        public IValueObject<Double> OriginC { get; }

        public SpaceReferenceSystem ReferenceSystem { get; }

        public UInt32 SpaceNumber { get; }
    }
}
