namespace LanviTix.Properties
{
    /// <summary>
    /// One entry a text box offers for auto completion.
    /// </summary>
    public class AutoCompletionItem
    {
        public AutoCompletionItem(string text)
        {
            this.Text = text;
        }

        /// <summary>The text inserted when the entry is chosen.</summary>
        /// <summary>
        /// An item with its priority: lists show items of a lower priority value first.
        /// </summary>
        public AutoCompletionItem(string text, int priority)
            : this(text)
        {
            this.Priority = priority;
        }

        public string Text { get; }

        public int Priority { get; }

        public override string ToString() => this.Text;
    }
}
