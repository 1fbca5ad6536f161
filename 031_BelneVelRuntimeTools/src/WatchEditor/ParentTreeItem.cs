/*
 * Shows an object as its runtime type, in brackets; o must be non-null.
 */
namespace BelneVel.RuntimeTools.WatchEditor
{
    public class ParentTreeItem : WatchTreeItem
    {
        public ParentTreeItem(object o)
            : base(NodeType.Field, string.Format("[{0}]", GetTypeString(o.GetType())), o, o.GetType())
        {
        }
    }
}
