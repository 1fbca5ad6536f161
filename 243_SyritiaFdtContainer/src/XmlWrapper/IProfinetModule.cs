namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A module of a Profinet device: its slot and ident number.
    /// </summary>
    public interface IProfinetModule
    {
        ushort SlotNumber { get; set; }

        uint ModuleIdentNumber { get; set; }
    }
}
