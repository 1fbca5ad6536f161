/*
 * Immutable record of one safety space's box extent, with maximum and minimum bounds on X, Y and Z
 * as value objects, keyed by space number. The constructor takes each axis as maximum then
 * minimum. Nothing here checks that a minimum lies below its maximum, and swapped arguments
 * compile because all six parameters share one type.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetySpaceCartesianSizeDto : ISafetySpaceCartesianSizeDto
    {
        public SafetySpaceCartesianSizeDto(
            UInt32 spaceNumber,
            IValueObject<Double> xMax,
            IValueObject<Double> xMin,
            IValueObject<Double> yMax,
            IValueObject<Double> yMin,
            IValueObject<Double> zMax,
            IValueObject<Double> zMin)
        {
            SpaceNumber = spaceNumber;
            XMax = xMax;
            XMin = xMin;
            YMax = yMax;
            YMin = yMin;
            ZMax = zMax;
            ZMin = zMin;
        }

        public UInt32 SpaceNumber { get; }

        public IValueObject<Double> XMax { get; }

        public IValueObject<Double> XMin { get; }

        public IValueObject<Double> YMax { get; }

        public IValueObject<Double> YMin { get; }

        public IValueObject<Double> ZMax { get; }

        public IValueObject<Double> ZMin { get; }
    }
}
