/*
 * Adds no fields, so only the base Path and Identifier locate the node; its constructor sets
 * RemoveNode.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    public class XchgXmlRemoveNodeInputAction : XchgXmlInputAction
    {
        public XchgXmlRemoveNodeInputAction()
        {
            Type = XmlInputActionType.RemoveNode;
        }
    }
}
