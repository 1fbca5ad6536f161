namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;

    /// <summary>
    /// Common interface for all elements of type GSDMLTextReference.
    /// </summary>
    public interface ITextReference : IXmlReadable
    {
        /// <summary>
        /// Getter only, so callers cannot change the referenced text id.
        /// </summary>
        string TextId { get; }
    }
}
