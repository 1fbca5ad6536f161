namespace BelneVel.ToolBaseManagement.Merge.ViewModel
{
    /// <summary>
    /// View model of the tool and base merge view: the root of the merge tree.
    /// </summary>
    public class ToolBaseMergeViewModel
    {
        public ToolBaseMergeViewModel(GroupMergeNode mergeTree)
        {
            MergeTree = mergeTree;
        }

        public GroupMergeNode MergeTree { get; }
    }
}
