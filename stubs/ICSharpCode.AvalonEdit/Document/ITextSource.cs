// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>Read access to a text.</summary>
    public interface ITextSource
    {
        string Text { get; }

        int TextLength { get; }

        char GetCharAt(int offset);

        string GetText(int offset, int length);

        string GetText(ISegment segment);

        ITextSource CreateSnapshot();
    }

    /// <summary>An unchangeable text.</summary>
    public sealed class StringTextSource : ITextSource
    {
        public StringTextSource(string text)
        {
            this.Text = text ?? string.Empty;
        }

        public string Text { get; }

        public int TextLength => this.Text.Length;

        public char GetCharAt(int offset) => this.Text[offset];

        public string GetText(int offset, int length) => this.Text.Substring(offset, length);

        public string GetText(ISegment segment) => this.Text.Substring(segment.Offset, segment.Length);

        public ITextSource CreateSnapshot() => this;
    }
}
