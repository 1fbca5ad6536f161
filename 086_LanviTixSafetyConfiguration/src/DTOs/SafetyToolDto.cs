/*
 * Immutable description of one safety tool. It holds the tool number, name, activation flag, the
 * TcpX, TcpY and TcpZ values as value objects, and the tool's spheres. A default instance has a
 * null Spheres collection, because the constructor is the only place that sets it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct SafetyToolDto : ISafetyToolDtoWithValueObjects
    {
        public SafetyToolDto(
            UInt32 toolNumber,
            String name,
            Boolean activation,
            IValueObject<Double> tcpX,
            IValueObject<Double> tcpY,
            IValueObject<Double> tcpZ,
            IEnumerable<ISafetyToolSphereDtoWithValueObjects> spheres)
        {
            ToolNumber = toolNumber;
            Name = name;
            Activation = activation;
            TcpX = tcpX;
            TcpY = tcpY;
            TcpZ = tcpZ;
            // ToList copies the spheres at construction, so later changes to the source sequence
            // do not show here. The read-only wrapper blocks changes through Spheres. A null
            // sequence makes ToList throw ArgumentNullException.
            Spheres = new ReadOnlyCollection<ISafetyToolSphereDtoWithValueObjects>(spheres.ToList());
        }

        public Boolean Activation { get; }

        public UInt32 ToolNumber { get; }

        public String Name { get; }

        public IValueObject<Double> TcpX { get; }

        public IValueObject<Double> TcpY { get; }

        public IValueObject<Double> TcpZ { get; }

        public IReadOnlyCollection<ISafetyToolSphereDtoWithValueObjects> Spheres { get; }
    }
}
