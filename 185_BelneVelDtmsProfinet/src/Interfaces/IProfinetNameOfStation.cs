/*
 * Topology station name with equality comparison and a Punycode form.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IProfinetNameOfStation : ITopologyNameOfStation, IEquatable<ITopologyNameOfStation>
{
    string Punycode { get; }
}
