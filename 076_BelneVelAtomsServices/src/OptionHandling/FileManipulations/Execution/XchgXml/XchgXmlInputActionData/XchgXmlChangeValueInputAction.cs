/*
 * Describes an action that sets the value at Location under Path and Identifier to Value, and its
 * constructor sets Type to ChangeVal.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    public class XchgXmlChangeValueInputAction : XchgXmlInputAction
    {
        public XchgXmlChangeValueInputAction()
        {
            Type = XmlInputActionType.ChangeVal;
        }

        public string Location { get; set; }
        public string Value { get; set; }
    }
}
