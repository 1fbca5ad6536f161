/*
 * Pairs a Word with its change type; both values are set once in the constructor and cannot be
 * changed afterwards.
 */
namespace BelneVel.CoreUtil.FileComparing.DifferenceBuilder
{
    public class DifferencePiece
    {
        public DifferencePiece(Word word, DifferenceChangeType type)
        {
            this.Word = word;
            this.Type = type;
        }

        public Word Word { get; private set; }

        public DifferenceChangeType Type { get; private set; }
    }
}
