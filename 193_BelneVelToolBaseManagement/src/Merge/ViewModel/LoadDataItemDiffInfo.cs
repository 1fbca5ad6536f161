namespace BelneVel.ToolBaseManagement.Merge.ViewModel
{
    /// <summary>
    /// One line of a load data file taking part in a merge: its zero-based line number and its text.
    /// </summary>
    public class LoadDataItemDiffInfo
    {
        public int Line { get; set; }

        public string Content { get; set; }
    }
}
