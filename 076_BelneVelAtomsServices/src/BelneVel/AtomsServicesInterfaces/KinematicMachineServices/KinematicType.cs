namespace BelneVel.AtomsServicesInterfaces.KinematicMachineServices
{
    /// <summary>
    /// Kind of kinematic. Undefined is the default value.
    /// </summary>
    public enum KinematicType
    {
        Undefined,
        SixAxisRobot,
        SerialKinematic,
        // Names used by the ToolBaseManagement code.
        ROBOT,
        EXTERNAL_MECH,
        N_ACHSER,
        // Names used by the RoboTeam code.
        Robot,
        ExternalKinematic,
        unspecifiedKinematic
    }
}
