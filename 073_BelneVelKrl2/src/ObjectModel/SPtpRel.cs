/*
 * Models the relative KRL SPTP_REL spline statement. It gives the RelativeSpline base its keyword
 * through the GetSplineType hook and produces deep copies that keep the relative direction. It
 * also passes itself to the statement visitor.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using Annotations;
    using Contracts;

    class SPtpRel : RelativeSpline, IKrlSPtpRelStatement
    {
        protected override string GetSplineType()
        {
            // The RelativeSpline base asks for this keyword when it formats the statement.
            return "SPTP_REL";
        }

        public override object Clone()
        {
            var clone = new SPtpRel
                {
                    Line = Line,
                    Column = Column,
                    EndColumn = EndColumn,
                    ParsedToLine = ParsedToLine,
                    Comment = Comment,
                    BlendingParameter = BlendingParameter,
                    RelativeDirection = RelativeDirection,
                };

            clone.Point = CloneProperty(clone, c => c.Point);
            clone.NoPointOperator = CloneProperty(clone, c => c.NoPointOperator);
            
            foreach (var assignment in this.Assignments)
            {
                // Each cloned assignment is re-parented to the clone, so that parent navigation
                // from the copy stays inside the copied tree.
                var c = (Assignment)assignment.Clone();
                c.Parent = clone;
                clone.Assignments.Add(c);
            }

            clone.CommentElement = CloneProperty(clone, c => c.CommentElement);
            
            return clone;
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitSPtpRel(this);
        }
    }
}
