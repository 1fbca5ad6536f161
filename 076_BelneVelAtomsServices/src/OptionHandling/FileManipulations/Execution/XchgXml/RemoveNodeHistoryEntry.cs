/*
 * Plain data pair of a node index and a node string, with no behaviour.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    public class RemoveNodeHistoryEntry
    {
        public RemoveNodeHistoryEntry()
        {

        }

        public int NodeIndex { get; set; }

        public string Node { get; set; }
    }
}
