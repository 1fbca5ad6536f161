/*
 * Serves as the root node of the import tree and adds nothing to DtmTreeNode.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.CP5614Import
{
    public class CommunicationDtmTreeNode : DtmTreeNode
    {
        public CommunicationDtmTreeNode()
        {
        }
    }
}
