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
        public string Text { get; }

        public override string ToString() => this.Text;
    }
}
