/*
 * Wraps another statement visitor and passes every call statement to it first, then runs the base
 * StatementVisitor handling for that call.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Visitors
{
    public class ForwardStatementVisitor : StatementVisitor
    {
        private readonly IStatementVisitor visitor;

        public ForwardStatementVisitor([NotNull] IStatementVisitor visitor)
        {
            this.visitor = visitor ?? throw new System.ArgumentNullException(nameof(visitor));
        }

        public override void VisitCall(IKrlCall callStatement)
        {
            this.visitor.VisitCall(callStatement);
            base.VisitCall(callStatement);
        }
    }
}
