namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The parameters of a process channel as the FDT channel parameter document holds them.
    /// </summary>
    public interface IFdtChannelParameters
    {
    }
}
