namespace LanviTix.FieldBus.Interfaces
{
    /// <summary>
    /// Signal of a DTM (fieldbus device) in the controller's project; it is connected through the
    /// fieldbus configuration, not in the simulation.
    /// </summary>
    public interface IProjectFdtSignal : ISignal
    {
    }
}
