namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A process data channel of a PROFINET IO device, in the slot of the module it belongs to.
    /// </summary>
    public interface IFdtProfinetIOChannel : IDtmSignal
    {
        ushort SlotNumber { get; }
    }
}
