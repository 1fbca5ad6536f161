/*
 * Lists AdditionalCtrlFile elements directly, with no wrapper around them.
 */
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrlAdditionalFunctions
{
    public class AdditionalCtrlFilesType
    {
        [XmlElement("AdditionalCtrlFile")]
        public AdditionalCtrlFileType[] AdditionalCtrlFile { get; set; }
    }
}
