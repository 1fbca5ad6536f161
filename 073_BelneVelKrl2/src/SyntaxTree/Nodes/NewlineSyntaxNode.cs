/*
 * Newline token that works out its line number by counting back through a separate Previous/Next
 * chain of newline nodes, and unlinks itself from that chain when it is removed.
 */
using System.Diagnostics;

namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Node class for newline tokens.
    /// </summary>
    [DebuggerDisplay("({Line}) Newline")]
    internal class NewlineSyntaxNode : CustomValueSyntaxNode, INewlineSyntaxNode
    {
        public NewlineSyntaxNode(string text) : base(text)
        {
        }

        public override string DisplayName => $"Newline (Line: {Line})";

        public override int Line
        {
            get
            {
                var prev = Previous;
                if (prev == null)
                {
                    return 1;
                }

                return prev.Line + 1;
            }
        }

        internal NewlineSyntaxNode Next { get; set; }
        internal NewlineSyntaxNode Previous { get; set; }

        protected override void OnRemoved()
        {
            base.OnRemoved();

            if (Previous != null)
            {
                Previous.Next = Next;
            }

            if (Next != null)
            {
                Next.Previous = Previous;
            }

            Next = null;
            Previous = null;
        }
    }
}
