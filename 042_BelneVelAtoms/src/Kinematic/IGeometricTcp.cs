/*
 * Named domain object for a tool centre point, defined by a persisted offset frame and default
 * load data. It is composed by a physical object.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// An element defining a tool centre point (TCP) with respect to a frame.
    /// </summary>
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IGeometricTcp : INamedDomainObject
    {
        [Persistent()]
        [Obsolete("Not used anymore. Use Offset instead. Will be removed in 3.0")]
        ModelFrame Tcp { get; set; }

        [Persistent()]
        Frame Offset { get; set; }

        [Persistent()]
        BelneVel.Atoms.PhysicalObject.LoadData DefaultLoadData
        { get; set; }

        /// <summary>
        /// Read-only back-reference to the physical object that composes this TCP.
        /// </summary>
        [Composition(CompositionRole.Target)]
        IPhysicalObject PhysicalObject { get; }

        [KeepImplementation()]
        IPhysicalObject PhysicalRootObject { get; }

        /// <summary>
        /// Getter only and not marked Persistent, so Type cannot be set through this interface.
        /// TcpType lists its values.
        /// </summary>
        [KeepImplementation()]
        TcpType Type { get; }
    }
}
