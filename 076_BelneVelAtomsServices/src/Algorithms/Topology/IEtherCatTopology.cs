/*
 * Describes the EtherCAT topology of one field bus: its root, all of its nodes, and lookup of a
 * node by field bus node, system tag or field bus description.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Algorithms.Topology;

public interface IEtherCatTopology
{
    IFieldBusNode FieldBus { get; }

    IEtherCatTopologyNode Root { get; }

    IEnumerable<IEtherCatTopologyNode> AllNodes { get; }

    IEtherCatTopologyNode GetTopologyNode(IFieldBusNode fieldBusNode);
    IEtherCatTopologyNode GetTopologyNode(string systemTag);
    IEtherCatTopologyNode GetTopologyNode(IFieldBusDescription fieldBusDescription);
}
