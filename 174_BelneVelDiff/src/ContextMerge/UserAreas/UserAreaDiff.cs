/*
 * Holds one fold's comparison: its identifier, a change flag, and the source and target fold
 * strings.
 */
namespace BelneVel.Diff.ContextMerge.UserAreas
{
    public class UserAreaDiff
    {
        public string FoldIdentifier { get; set; }
        public bool HasChanges { get; set; }
        public string SourceFold { get; set; }
        public string TargetFold { get; set; }
    }
}
