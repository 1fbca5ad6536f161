namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The type description of a process channel (its FDT channel type element).
    /// </summary>
    public interface IFdtChannelType
    {
    }
}
