/*
 * An immutable pair of line numbers. ChangeBase.InvolvedLines uses it to state the range of lines
 * a change needs or alters.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    public struct LineSpan
    {
        private readonly int from;
        private readonly int to;

        public LineSpan(int from, int to)
        {
            this.from = from;
            this.to = to;
        }

        public int From { get { return this.from; } }

        public int To { get { return to; } }
    }
}
