/*
 * Describes one node of an EtherCAT topology: the device it stands for, its vendor, product and
 * address data, its parent and the parent port it hangs on, and its children. Parent and the child
 * links B, C and D are settable, so the links can be assigned after the nodes exist.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Algorithms.Topology;

public interface IEtherCatTopologyNode
{
    string Alias { [UsedImplicitly] get; }

    ushort AutoIncrementAddress { get; }

    IEtherCatTopologyNode ChildB { get; set; }

    IEtherCatTopologyNode ChildC { get; set; }

    IEtherCatTopologyNode ChildD { get; set; }

    IEnumerable<IEtherCatTopologyNode> Children { get; }
    IFieldBusNode Device { get; }

    bool Disconnectable { get; }

    int Occurrence { [UsedImplicitly] get; }

    IEtherCatTopologyNode Parent { get; set; }

    string ParentPort { get; }

    uint ProductCode { get; }

    string SystemTag { get; }

    uint VendorId { get; }

    int FamilyOccurrence { get; }
}
