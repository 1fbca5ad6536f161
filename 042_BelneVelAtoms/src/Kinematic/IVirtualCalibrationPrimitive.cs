/*
 * Named domain module for a calibration primitive given by a position vector and a direction
 * vector. It is typed as point, line, plane, X or Y, and placed relative to an associated
 * geometric frame. ICalibrationPrimitive links to one of these through its one-to-one
 * VirtualCalibrationPrimitive association.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.Atoms.Kinematic
{
    public interface IVirtualCalibrationPrimitive : INamedDomainModule
    {
        #region Composition
        /// <summary>
        /// Composition of the physical object
        /// </summary>
        [Composition(CompositionRole.Target)]
        IPhysicalObject PhysicalObject
        { get; }
        #endregion

        [Persistent()]
        Vector Position { get; set; }

        [Persistent()]
        Vector Direction { get; set; }


        /// <summary>
        /// CalibrationPrimitive creator type (Point, Line or Plane)
        /// </summary>
        [Persistent()]
        CalibrationPrimitiveType Type { get; set; }

        [Association(), Editor(typeof(AssociationEditor), typeof(UITypeEditor))]
        IGeometricFrame ParentFrame { get; set; }

    }
}
