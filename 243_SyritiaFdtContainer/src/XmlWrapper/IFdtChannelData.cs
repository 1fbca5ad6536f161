namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The data description of a process channel (its FDT channel data element).
    /// </summary>
    public interface IFdtChannelData
    {
    }
}
