/*
 * Read-only struct describing one safety tool: its number, name, activation flag, TCP offset as
 * plain doubles, and its monitoring spheres.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration.External
{
    internal readonly struct SafetyToolDto : ISafetyToolDto
    {
        public SafetyToolDto(uint toolNumber, string name, bool activation, double tcpX, double tcpY, double tcpZ,
                             IEnumerable<ISafetyToolSphereDto> spheres)
        {
            this.ToolNumber = toolNumber;
            this.Name = name;
            this.Activation = activation;
            this.TcpX = tcpX;
            this.TcpY = tcpY;
            this.TcpZ = tcpZ;
            // The spheres sequence is enumerated once into a new list wrapped as read-only. A lazy
            // query passed in is therefore evaluated here, and later changes to the source are not
            // seen. A null sequence throws ArgumentNullException.
            this.Spheres = new ReadOnlyCollection<ISafetyToolSphereDto>(spheres.ToList());
        }

        public bool Activation { get; }
        public uint ToolNumber { get; }
        public string Name { get; }
        public double TcpX { get; }
        public double TcpY { get; }
        public double TcpZ { get; }
        public IReadOnlyCollection<ISafetyToolSphereDto> Spheres { get; }
    }
}
