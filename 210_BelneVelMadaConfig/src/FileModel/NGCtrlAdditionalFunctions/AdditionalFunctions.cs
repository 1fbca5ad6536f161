/*
 * Root element AdditionalFunctions in no namespace. It holds a Version and one AdditionalCtrlFiles
 * element with the file list.
 */
using Version = BelneVel.MadaConfig.FileHelper.Version;
using System.Xml.Serialization;

namespace BelneVel.MadaConfig.FileModel.NGCtrlAdditionalFunctions
{
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class AdditionalFunctions
    {
        public Version Version { get; set; }

        public AdditionalCtrlFilesType AdditionalCtrlFiles { get; set; }
    }
}
