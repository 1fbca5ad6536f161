using System.Xml.Linq;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Base for wrappers that read their properties from an XElement; subclasses call Initialize in
    /// their constructor to parse it.
    /// </summary>
    public abstract class ParsedXElement
      : IXElement
    {
        protected ParsedXElement(XElement xmlElement)
        {
            XmlElement = xmlElement;
        }

        /// <summary>
        /// Gets the XML element.
        /// </summary>
        /// <value>
        /// The XML element.
        /// </value>
        public XElement XmlElement { get; protected set; }
        /// <summary>
        /// Converts to x element.
        /// </summary>
        /// <returns>An Xelement representing this connection.</returns>
        public virtual object ToXElement()
        {
            return XmlElement;
        }

        /// <summary>
        /// Must be safe to call again, since callers re-parse after editing the XML.
        /// </summary>
        protected abstract void Initialize();
    }
}
