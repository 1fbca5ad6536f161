using System.Runtime.CompilerServices;

// The project merge editor (BelneVel.ProjectMerge) shows this assembly's text diff blocks
// (DiffDescription.DiffType, OriginalLines, NewLines) and builds its file diffs with FileDiffBuilder.
[assembly: InternalsVisibleTo("BelneVel.ProjectMerge")]
