/*
 * Wraps an IUsage, forwarding its position, path and text while always exposing the highlighting
 * members. When the wrapped usage does not implement IUsageHighlightingInfo, StartIndex and
 * UsageLength report 0 and UseHighlighting is false. AccessMode is taken only from a Usage
 * instance and is Unknown otherwise.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    public class UsageProxy : IUsage, IUsageHighlightingInfo
    {
        private readonly IUsage original;

        public UsageProxy(IUsage original)
        {
            this.original = original;
        }

        public int Column => original.Column;

        public int Length => original.Length;

        public int Line => original.Line;

        public string Path => original.Path;

        public string Text => original.Text;

        public int UsageLength => original is IUsageHighlightingInfo usageHighlightingInfo ? usageHighlightingInfo.UsageLength : 0;

        public int StartIndex => original is IUsageHighlightingInfo usageHighlightingInfo ? usageHighlightingInfo.StartIndex : 0;

        public AccessMode AccessMode => original is Usage usage ? usage.AccessMode : AccessMode.Unknown;

        public bool UseHighlighting => original is IUsageHighlightingInfo;
    }
}
