/*
 * Declares the XML-readable header of a GSDML profile: an ISO 15745 reference, a profile class id,
 * and the profile's identification, name, revision and source strings.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;

    public interface IProfileHeader : IXmlReadable
    {
        IIso15745Reference Iso15745Reference { get; set; }

        ProfileClassId ProfileClassId { get; set; }

        /// <summary>
        /// ProfileClassId is a value type and cannot be null, so this flag records whether a class
        /// id was given.
        /// </summary>
        bool ProfileClassIdSpecified { get; set; }

        string ProfileIdentification { get; set; }

        string ProfileName { get; set; }

        string ProfileRevision { get; set; }

        string ProfileSource { get; set; }
    }
}
