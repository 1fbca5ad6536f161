namespace Landalia.Projector.ActionsCore.DeviceControllerActions
{
    /// <summary>
    /// Kind of supply current for a controller.
    /// </summary>
    public enum EnergySupplyType
    {
        AC,

        DC,

        ModelDefault,

        EnergyRecovery,

        // Names used by the other-version callers (Landalia.Projector.Actions).
        None = ModelDefault,

        VKR0 = EnergyRecovery
    }
}
