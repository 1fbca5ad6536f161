/*
 * Main aggregate of a kinematic chain: a device and physical object that owns its kinematic nodes,
 * node groups, home positions, calibrated frames, calibrated TCPs and motion descriptors. RootNode
 * is selected from the KinematicNodes composition, while DefaultEndNode, EndNodes and IsRobot are
 * marked KeepImplementation. Other machines can be associated as motion masters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// This is the main composition of the 'KinematicMachine' schema. Here  all elements of a kinematic chain and their relationship are defined.
    /// </summary>
    public interface IKinematicMachine : IActiveDevice, IPhysicalObject, IProductData
    {
        [Composition(1), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IJointsPosition> HomePositions { get; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor)), Obsolete("Not used anymore.")]
        IDomainObjectList<IJointsPosition> JointsPositions { get; }

        /// <summary>
        /// Every node of the chain is owned here, and IKinematicNode.KinematicMachine is the
        /// back-reference.
        /// </summary>
        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IKinematicNode> KinematicNodes { get; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IKinematicNodeGroup> KinematicNodeGroups { get; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ICalibratedFrame> CalibratedFrames { get; }

        [Persistent(), Obsolete("Obsolete since WoV 3.0")]
        string MadaRootPath { get; set; }

        [KeepImplementation()]
        IKinematicNode DefaultEndNode();

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IMotionDescriptor> MotionDescriptors { get; }

        /// <summary>
        /// Derived through the Select path KinematicNodes/KinematicNode rather than being persisted
        /// or composed.
        /// </summary>
        [Select("KinematicNodes/KinematicNode")]
        IKinematicNode RootNode { get; }

        /// <summary>
        /// Association rather than composition: other machines are referenced here, not owned, and
        /// each is itself an IKinematicMachine.
        /// </summary>
        [Association(), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IDomainObjectList<IKinematicMachine> MotionMasters { get; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ICalibratedTcp> CalibratedTCPs { get; }

        [KeepImplementation()]
        bool IsRobot { get; }

        [Persistent(), Obsolete("Obsolete since WoV 3.0")]
        string CompatibleDeviceController { get; set; }

        [Persistent()]
        KinematicTypeEnum KinematikType { get; set; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor)), Obsolete("Obsolete since WoV 3.0")]
        IDomainObjectList<IMadaParameter> MachineData { get; }

        /// <summary>
        /// Returns a list of end nodes, whereas DefaultEndNode returns a single node. Both are
        /// marked KeepImplementation.
        /// </summary>
        [KeepImplementation()]
        System.Collections.Generic.IList<IKinematicNode> EndNodes();
    }
}
