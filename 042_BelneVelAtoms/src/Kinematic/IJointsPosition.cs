using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// An element representatively for the joint angles of a robot position. 
    /// Dependence of the number of axes this element can contain up to 10 
    /// different axis values.
    /// </summary>
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IJointsPosition : IBasePosition, INamedDomainObject
    {
        /// <summary>
        /// Obsolete array form; Positions holds one entry per kinematic node instead.
        /// </summary>
        [Persistent()]
        [Obsolete("Use Positions instead. Will be removed in 3.0.")]
        JointPosition[] JointsPositions { get; set; }
        
        /// <summary>
        /// One owned value per kinematic node, each referring to its node by association.
        /// </summary>
        [Composition()]
        IDomainObjectList<IKinematicNodePosition> Positions { get; set; }

        /// <summary>
        /// The machine that owns this position through its composition.
        /// </summary>
        [Composition(CompositionRole.Target)]
        IKinematicMachine KinematicMachine { get; }
    }
}
