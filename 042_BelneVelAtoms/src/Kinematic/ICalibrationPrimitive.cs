using System;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    public interface ICalibrationPrimitive : INamedDomainObject
    {
        /// <summary>
        /// The calibration primitive’s position as a frame.
        /// </summary>
        [Persistent()]
        Frame Position { get; set; }

        /// <summary>
        /// The orientation’s position as a rotation matrix.
        /// </summary>
        [Persistent()]
        Frame Orientation { get; set; }

        /// <summary>
        /// CalibrationPrimitive creator type (Point, Line or Plane)
        /// </summary>
        [Persistent()]
        CalibrationPrimitiveType Type { get; set; }

        /// <summary>
        /// Persisted separately from Position, so a primitive can hold a position that has not yet
        /// been calibrated.
        /// </summary>
        [Persistent()]
        bool Calibrated { get; set; }

        /// <summary>
        /// Marks the primitive as an outlier, which a calibrated frame can choose to ignore through
        /// its outlier setting.
        /// </summary>
        [Persistent()]
        bool Outlier { get; set; }

        /// <summary>
        /// One-to-one association, so each primitive pairs with at most one virtual primitive and
        /// does not own it.
        /// </summary>
        [Association(1, 1), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IVirtualCalibrationPrimitive VirtualCalibrationPrimitive { get; set; }
    }
}
