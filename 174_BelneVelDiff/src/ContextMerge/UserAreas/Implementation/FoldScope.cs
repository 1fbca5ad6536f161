/*
 * Holds one fold's text with its 1-based start line and end line in the full text, as computed by
 * FoldReader; DiffAnalyzer reads only Content.
 */
namespace BelneVel.Diff.ContextMerge.UserAreas.Implementation
{
    public class FoldScope
    {
        public FoldScope(int startLine, int endLine, string identifier, string content)
        {
            this.StartLine = startLine;
            this.EndLine = endLine;
            this.Identifier = identifier;
            this.Content = content;
        }

        public string Content { get; }

        public int EndLine { get; }

        public string Identifier { get; }

        public int StartLine { get; }
    }
}
