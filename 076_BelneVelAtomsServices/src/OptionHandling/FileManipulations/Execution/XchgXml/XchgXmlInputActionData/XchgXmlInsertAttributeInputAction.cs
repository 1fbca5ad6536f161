/*
 * Holds the name and value of an attribute to insert, and its constructor sets Type to
 * InsertAttribute; the executor passes this kind through unchanged.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    public class XchgXmlInsertAttributeInputAction : XchgXmlInputAction
    {
        public XchgXmlInsertAttributeInputAction()
        {
            Type = XmlInputActionType.InsertAttribute;
        }

        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }
}
