/*
 * Lists kinds of physical quantity as a serializable enum whose members take implicit values from
 * 0 for NoUnit to 27 for Damping; None shares 0 with NoUnit.
 */
namespace BelneVel.Contracts.Monitoring
{
  [System.Serializable]
  public enum PhysicalQuantity
  {
    NoUnit,
    Time,
    Frequency,
    Length,
    Angle,
    LinearSpeed,
    AngularSpeed,
    LinearAcceleration,
    AngularAcceleration,
    LinearJerk,
    AngularJerk,
    Temperature,
    Current,
    Charge,
    Power,
    Voltage,
    Energy,
    Force,
    Torque,
    Pressure,
    Area,
    Mass,
    Volume,
    AreaInertia,
    LinearMomentum,
    AngularMomentum,
    Stiffness,
    Damping,

    // Name the diagnosis monitor (148) uses.
    None = NoUnit
  };
}
