namespace BelneVel.Controls.CodeCompletion
{
    /// <summary>
    /// Completion item for a plain string source.
    /// </summary>
    public class StringCompletionItem : CompletionItem
    {
        public StringCompletionItem(string text)
        {
            Text = text;
        }
    }
}
