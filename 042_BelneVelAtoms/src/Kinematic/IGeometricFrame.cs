using System;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// An element defining a frame with respect to either the WORLD
    /// coordinate system or another, predefined frame from which the
    /// current frame derives.
    /// </summary>
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IGeometricFrame : INamedDomainObject
    {
        /// <summary>
        /// Persisted flag that hides the frame from the user while keeping it in the model.
        /// </summary>
        [Persistent()]
        bool InvisibleToUser { get; set; }

        [Persistent()]
        [Obsolete("Not used anymore. Use Offset instead. Will be deleted in 3.0")]
        ModelFrame FrameOfReference { get; set; }

        /// <summary>
        /// Replaces the obsolete FrameOfReference, so new code reads and writes only this value.
        /// </summary>
        [Persistent()]
        Frame Offset { get; set; }

        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<IGeometricPosition> GeometricPositions { get; }

        /// <summary>
        /// Target side of a composition, so the owning physical object is read-only here and is set
        /// by its owner.
        /// </summary>
        [Composition(CompositionRole.Target)]
        IPhysicalObject PhysicalObject { get; }

        [KeepImplementation()]
        IPhysicalObject PhysicalRootObject { get; }

        /// <summary>
        /// Computed by the kept implementation and not persisted, so there is no setter.
        /// </summary>
        [KeepImplementation()]
        GeometricFrameType Type { get; }
    }
}
