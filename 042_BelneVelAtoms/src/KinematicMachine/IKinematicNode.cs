/*
 * Physical object forming one node of a kinematic machine's chain. It is composed by the machine,
 * may belong to a node group, and may own a master drive and external offset drivers. Index
 * lookups by scope come in four overloads that add, step by step, a base index, an ignoreRobot
 * flag and a krcAxesOnly flag.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using BelneVel.Atoms.Device;

namespace BelneVel.Atoms.KinematicMachine
{
    public interface IKinematicNode : IPhysicalObject
    {
        /// <summary>
        /// Read-only target side of the association named KinematicNodes, with bounds 0 and 1, so a
        /// node sits in no group or in one.
        /// </summary>
        [Association(AssociationRole.Target, "KinematicNodes", 0, 1)]
        IKinematicNodeGroup Group { get; }

        [Composition(CompositionRole.Target)]
        IKinematicMachine KinematicMachine { get; }

        [Composition(0, 1)]
        IDrive MasterDrive { get; set; }

        [Persistent(), Obsolete("Obsolete since WoV 3.0")]
        AxisTypeEnum AxisType { get; set; }

        [Composition(0, 1), Editor(typeof(CompositionEditor), typeof(UITypeEditor)), Obsolete("Obsolete since WoV 3.0")]
        IKinematicJoint Joint { get; set; }

        [KeepImplementation()]
        string CouplingGroupId { get; set; }
        [KeepImplementation()]
        bool DecouplingPossible { get; }

        [KeepImplementation()]
        string GetIdentifier();

        /// <summary>
        /// Shortest of the four GetIndex overloads, taking only the scope. Each later overload adds
        /// one more parameter.
        /// </summary>
        [KeepImplementation()]
        int GetIndex(IndexScope scope);
        [KeepImplementation()]
        int GetIndex(IndexScope scope, int baseIndex);
        [KeepImplementation()]
        int GetIndex(IndexScope scope, int baseIndex, bool ignoreRobot);
        [KeepImplementation()]
        int GetIndex(IndexScope scope, int baseIndex, bool ignoreRobot, bool krcAxesOnly);

        [KeepImplementation()]
        IEnumerable<IDrive> GetDrives();

        [Composition()]
        IDomainObjectList<IExternalOffsetDriver> ExternalOffsetDrivers { get; }
    }
}
