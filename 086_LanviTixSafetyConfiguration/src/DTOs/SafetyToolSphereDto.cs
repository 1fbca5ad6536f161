/*
 * Immutable description of one sphere of a safety tool. It holds the sphere number, name, whether
 * monitoring is enabled, and the CenterX, CenterY, CenterZ and Radius values as value objects. As
 * a struct stored in SafetyToolDto.Spheres through its interface type, each sphere is boxed there,
 * and the constructor performs no checks.
 */
using System;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetyToolSphereDto : ISafetyToolSphereDtoWithValueObjects
    {
        public SafetyToolSphereDto(
            UInt32 sphereNumber,
            String name,
            Boolean monitoringEnabled,
            IValueObject<Double> centerX,
            IValueObject<Double> centerY,
            IValueObject<Double> centerZ,
            IValueObject<Double> radius)
        {
            SphereNumber = sphereNumber;
            Name = name;
            MonitoringEnabled = monitoringEnabled;
            CenterX = centerX;
            CenterY = centerY;
            CenterZ = centerZ;
            Radius = radius;
        }

        public Boolean MonitoringEnabled { get; }

        public String Name { get; }

        public UInt32 SphereNumber { get; }

        public IValueObject<Double> CenterX { get; }

        public IValueObject<Double> CenterY { get; }

        public IValueObject<Double> CenterZ { get; }

        public IValueObject<Double> Radius { get; }
    }
}
