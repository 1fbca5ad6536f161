namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A reference of a DTM's parameter document to one of its channels (FDT ChannelReference).
    /// </summary>
    public interface IChannelReference
    {
        /// <summary>The id of the channel referred to (a channel path or its last part).</summary>
        string IdRef { get; }
    }
}
