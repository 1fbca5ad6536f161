namespace BelneVel.Dtms.Common.Interfaces.EtherCat.Modules
{
    /// <summary>
    /// Assigns a module (by its index in the device's module list) to a slot of a modular slave.
    /// </summary>
    public interface ISlotModulePair
    {
        uint Module { get; set; }

        uint Slot { get; set; }
    }
}
