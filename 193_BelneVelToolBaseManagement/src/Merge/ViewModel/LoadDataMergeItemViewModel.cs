namespace BelneVel.ToolBaseManagement.Merge.ViewModel
{
    /// <summary>
    /// A line pair of a load data merge; Source null removes the target line, Target null appends the source line.
    /// </summary>
    public class LoadDataMergeItemViewModel
    {
        public LoadDataItemDiffInfo Source { get; set; }

        public LoadDataItemDiffInfo Target { get; set; }
    }
}
