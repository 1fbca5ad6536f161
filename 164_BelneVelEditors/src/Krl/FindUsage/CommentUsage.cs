/*
 * A mutable record of a usage's path, line, column, lengths, start index and line text, with no
 * logic, matching FrameUsage member for member.
 */
namespace BelneVel.Editors.Krl.FindUsage
{
    internal class CommentUsage : IUsage, IUsageHighlightingInfo
    {
        public int Column { get; set; }

        public int Length { get; set; }

        public int Line { get; set; }

        public string Path { get; set; }

        public string Text { get; set; }

        public int UsageLength { get; set; }

        public int StartIndex { get; set; }
    }
}
