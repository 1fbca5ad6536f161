/*
 * Declares an XML-readable wrapper around a single settable string value.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;

    public interface IStringValue : IXmlReadable
    {
        #region Properties

        string Value { get; set; }

        #endregion
    }
}
