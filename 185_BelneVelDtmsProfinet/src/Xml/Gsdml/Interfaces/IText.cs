/*
 * Declares a text reference that also carries a settable string value; the get-only TextId comes
 * from ITextReference.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;

    public interface IText : IXmlReadable, ITextReference
    {
        #region Properties

        string Value { get; set; }

        #endregion
    }
}
