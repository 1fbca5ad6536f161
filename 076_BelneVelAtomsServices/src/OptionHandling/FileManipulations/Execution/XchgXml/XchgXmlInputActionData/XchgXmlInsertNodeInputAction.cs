/*
 * Holds an XML fragment to insert and where it goes, and its constructor sets InsertNode; the
 * executor skips running the tool when Node is empty.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    public class XchgXmlInsertNodeInputAction : XchgXmlInputAction
    {
        public XchgXmlInsertNodeInputAction()
        {
            Type = XmlInputActionType.InsertNode;
        }

        public string Node { get; set; }
        public XmlInsertNodeActionPosType PosType { get; set; }
    }
}
