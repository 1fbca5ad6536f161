namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The document information of a TCI file: the version of its schema.
    /// </summary>
    public interface IDocumentInfo : IAbstractBaseElement
    {
        string Version { get; }
    }
}
