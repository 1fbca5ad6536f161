/*
 * Groups the per-fold UserAreaDiff entries for one pair of source and target files. The
 * constructor starts the list empty, so callers can add entries without a null check.
 */
using System.Collections.Generic;

namespace BelneVel.Diff.ContextMerge.UserAreas
{
    public class UserAreasDiffContainer
    {
        public UserAreasDiffContainer()
        {
            UserAreaDiffs = new List<UserAreaDiff>();
        }

        public string SourceFilePath { get; set; }
        public string TargetFilePath { get; set; }
        public List<UserAreaDiff> UserAreaDiffs { get; set; }
    }
}
