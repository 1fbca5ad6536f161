/*
 * Read-only pair of a relative path and its sequence of fold names.
 */
using System.Collections.Generic;

namespace BelneVel.Diff.ContextMerge.UserAreas
{
    public struct MetaFileInfo
    {
        public string RelativePath { get; }
        public IEnumerable<string> Folds { get; }
    }
}
