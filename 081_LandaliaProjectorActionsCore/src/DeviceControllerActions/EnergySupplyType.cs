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

        EnergyRecovery
    }
}
