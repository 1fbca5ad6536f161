/*
 * Formats a value as a comment by prefixing it with a semicolon.
 */
namespace BelneVel.Krl2.Visitors
{
    public class CommentFormatter : IValueFormatter
    {
        public string Format(string value)
        {
            return ";" + value;
        }
    }
}
