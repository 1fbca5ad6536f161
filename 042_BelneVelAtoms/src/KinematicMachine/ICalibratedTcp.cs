/*
 * Named domain object for a calibrated TCP of a kinematic machine: a persisted position frame with
 * a calibrated flag. It is composed by the machine and paired one-to-one with a geometric frame.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using System.Drawing.Design;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.KinematicMachine
{
    [CLSCompliant(false)]
    public interface ICalibratedTcp : INamedDomainObject
    {
        [Persistent()]
        Frame Position { get; set; }

        [Persistent()]
        bool Calibrated { get; set; }

        /// <summary>
        /// Hauptaggregat
        /// </summary>
        [Composition(CompositionRole.Target)]
        [CLSCompliant(false)]
        IKinematicMachine KinematicMachine { get; }

        [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IGeometricFrame GeometricFrame
        { get; set; }
    }
}
