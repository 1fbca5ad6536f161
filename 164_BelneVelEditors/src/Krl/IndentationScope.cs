/*
 * Tracks one open SWITCH and the first CASE under it, which later CASE lines copy their indent
 * from; CaseReferenceNode stays null until a CASE appears.
 */
namespace BelneVel.Editors.Krl
{
    internal class IndentationScope
    {
        public IndentationScope(IndentationNode node)
        {
            SwitchNode = node;
        }

        public IndentationNode CaseReferenceNode { get; set; }

        public IndentationNode SwitchNode { get; }
    }
}
