/*
 * Named domain object for a frame measured on a kinematic machine. It owns calibration primitives
 * and stores the resulting position frame, the calibration and outlier flags and a correction
 * coefficient. It is linked one-to-one to a frame reference, and the machine that composes it is
 * exposed as a read-only back-reference.
 */
using System;
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;
using Syritia.ObjectStore.DomainObjects;
using System.Drawing.Design;
using System.Xml.Serialization;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.KinematicMachine
{
    [CLSCompliant(false)]
    public interface ICalibratedFrame : INamedDomainObject
    {
        [Composition(), Editor(typeof(CompositionEditor), typeof(UITypeEditor))]
        IDomainObjectList<ICalibrationPrimitive> CalibrationPrimitives { get; }

        /// <summary>
        /// liegt im neuen 4m20 Schema bei der GeometricReference (das enthält einen Fehler)
        /// </summary>
        [Persistent()]
        Frame Position { get; set; }

        [Persistent()]
        bool Calibrated { get; set; }

        [Persistent()]
        bool IgonreOutliers { get; set; }

        [Persistent()]
        double CorrectionCoefficient { get; set; }

        /// <summary>
        /// Hauptaggregat
        /// </summary>
        [Composition(CompositionRole.Target)]
        [CLSCompliant(false)]
        IKinematicMachine KinematicMachine { get; }

        /// <summary>
        /// Paired with a single frame reference, as the Association(1, 1) bounds declare.
        /// </summary>
        [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IFrameReference FrameReference { get; set; }
    }
}
