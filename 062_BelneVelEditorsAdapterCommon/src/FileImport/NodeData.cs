/*
 * Plain data holder for a node's display text, highlighting offset and availability.
 */
namespace BelneVel.EditorsAdapter.Common.FileImport
{
    public class NodeData
    {
        public bool ElementAvailable { get; set; }

        public int HighlightingOffset { get; set; }

        public string Text { get; set; }
    }
}
