/*
 * Models a KRL SPTP spline motion statement as an absolute spline segment. It renders itself with
 * the SPTP keyword through the inherited spline formatting, makes deep copies of itself, and
 * passes itself to the statement visitor. Its relative direction is always None.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Annotations;
    using Contracts;

    class SPtp : SplineSegment, IKrlSPtpStatement
    {
        public override string ToKrl(IFormatterContext context)
        {
            // The inherited overload receives the keyword and builds the full statement text.
            return ToKrl("SPTP", context);
        }

        public override object Clone()
        {
            // Position and comment text are copied as plain values. The point, the assignments,
            // the comment element and the no-point operator are cloned one by one below.
            var clone = new SPtp
                {
                    Line = Line,
                    Column = Column,
                    EndColumn = EndColumn,
                    ParsedToLine = ParsedToLine,
                    Comment = Comment,
                    BlendingParameter = BlendingParameter,
                };

            // CloneProperty is given the new clone so that the copied child can be tied to it
            // rather than to this instance.
            clone.Point = CloneProperty(clone, c => c.Point);
            
            foreach (var assignment in this.Assignments)
            {
                var c = (IKrlAssignment)assignment.Clone();
                clone.Assignments.Add(c);
            }

            clone.CommentElement = CloneProperty(clone, c => c.CommentElement);
            clone.NoPointOperator = CloneProperty(clone, c => c.NoPointOperator);

            return clone;
        }

        /// <summary>
        /// A plain SPTP is never relative, so this property has no setter and returns a constant.
        /// </summary>
        public RelativeType RelativeDirection { get { return RelativeType.None; } }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitSPtp(this);
        }
    }
}
