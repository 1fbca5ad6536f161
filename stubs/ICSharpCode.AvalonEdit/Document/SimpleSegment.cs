// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A fixed segment.</summary>
    public struct SimpleSegment : ISegment
    {
        public static readonly SimpleSegment Invalid = new SimpleSegment(-1, -1);

        public SimpleSegment(int offset, int length)
        {
            this.Offset = offset;
            this.Length = length;
        }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => this.Offset + this.Length;

        public override string ToString() => "[Offset=" + this.Offset + ", Length=" + this.Length + "]";
    }
}
