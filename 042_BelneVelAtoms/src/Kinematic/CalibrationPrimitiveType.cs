/*
 * Shape of a calibration primitive: point, line or plane, plus the X and Y values.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    public enum CalibrationPrimitiveType
    {
        Point,
        Line,
        Plane,
        X,
        Y
    }
}
