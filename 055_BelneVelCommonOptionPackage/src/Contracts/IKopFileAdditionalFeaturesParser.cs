/*
 * Declares a parser that returns a collection of File items taken from an additional-features XML
 * element.
 */
using System.Collections.Generic;
using System.Xml;
using BelneVel.Common.OptionPackage.Contracts.AdditionalFeatures;

namespace BelneVel.Common.OptionPackage.Contracts
{
    public interface IKopFileAdditionalFeaturesParser
    {
        ICollection<File> GetFilesFromXml(XmlElement additionalFeaturesXml);
    }
}
