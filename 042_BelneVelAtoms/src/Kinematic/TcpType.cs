/*
 * Kinds of TCP reported by IGeometricTcp.Type. Default and the Is aliases share their values with
 * Normal, ReferencePin and MeasurementPin.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.Atoms.Kinematic
{
    public enum TcpType
    {
        Normal = 0,
        ReferencePin = 1,
        MeasurementPin = 2,
        SharedTcp = 3,
        SharedBaseTcp = 4,
        Default = Normal,
        IsRefPin = ReferencePin,
        IsMeasurementPin = MeasurementPin,
        MountableTip = 5,
    }
}
