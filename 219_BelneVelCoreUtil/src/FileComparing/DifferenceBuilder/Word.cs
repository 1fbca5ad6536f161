namespace BelneVel.CoreUtil.FileComparing.DifferenceBuilder
{
    /// <summary>
    /// A word or separator of a text, with its offset in that text.
    /// </summary>
    public class Word
    {
        public Word(string text, int offset)
        {
            this.Text = text;
            this.Offset = offset;
        }

        public string Text { get; private set; }

        public int Offset { get; private set; }

        public int EndOffset => this.Offset + this.Text.Length;
    }
}
