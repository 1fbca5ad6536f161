namespace BelneVel.AtomsServicesInterfaces.KinematicMachineServices
{
    /// <summary>
    /// Kind of kinematic. Undefined is the default value.
    /// </summary>
    public enum KinematicType
    {
        Undefined,
        SixAxisRobot,
        SerialKinematic
    }
}
