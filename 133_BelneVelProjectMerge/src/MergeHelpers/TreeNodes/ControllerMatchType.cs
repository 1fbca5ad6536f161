namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    /// <summary>
    /// How the online controller was matched to the offline one.
    /// </summary>
    internal enum ControllerMatchType
    {
        ControllerIdentifier,
        LocalController,
        Name,
        Manual,
    }
}
