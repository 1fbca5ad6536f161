using System;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    /// <summary>
    /// An element containing a robot position with a frame composition
    /// which describes all relations between the axes positions and the tool centre 
    /// point (TCP). This composition is provided by a set of frames which represent an explicit 
    /// functional dependence. Each TCP used must be associated with this compositional frame set.
    /// </summary>
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public interface IGeometricPosition : IBasePosition
    {
        /// <summary>
        /// da wir derzeit Frame nicht in der Oberfläche darstellen können, geben wir als
        /// übergang das ModelFrame als abgeleitet
        /// </summary>
        [Persistent()]
        [Obsolete("Not used anymore. Use Position2 instead. Will be deleted in 3.0")]
        ModelFrame Position { get; set; }

        /// <summary>
        /// Replaces the obsolete Position, which is still persisted for older data.
        /// </summary>
        [Persistent()]
        Frame Position2 { get; set; }

        /// <summary>
        /// Association to the TCP that taught the position; the position does not own the TCP.
        /// </summary>
        [Association(), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        ITcpReference TaughtBy
        { get; set; }

        /// <summary>
        /// The owning frame, read-only because it is set through that frame's GeometricPositions
        /// composition.
        /// </summary>
        [Composition(CompositionRole.Target)]
        IGeometricFrame ParentFrame { get; }
    }
}
