/*
 * Common fields of input actions: Path and Identifier are joined into an XPath, and Type tags the
 * action kind.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    public abstract class XchgXmlInputAction
    {
        public string Identifier { get; set; }
        public string Path { get; set; }
        public XmlInputActionType Type { get; set; }
    }
}
