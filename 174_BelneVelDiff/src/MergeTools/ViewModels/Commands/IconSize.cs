namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Size of a file's icon: Small is 16x16, Large 32x32.
    /// </summary>
    public enum IconSize
    {
        Small,
        Large
    }
}
