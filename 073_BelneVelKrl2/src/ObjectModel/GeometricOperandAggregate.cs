/*
 * Operand that wraps an aggregate and reports itself as one. TryGetAggregate returns true even
 * when Aggregate is null, and ToKrl requires Aggregate to be set.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class GeometricOperandAggregate : GeometricOperand
    {
        public IKrlAggregate Aggregate { get; set; }

        public override object Clone()
        {
            var rv = new GeometricOperandAggregate
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            if (Aggregate != null)
            {
                // The cast requires the aggregate's clone to be a concrete Aggregate so that its
                // Parent can be re-pointed at the copy.
                var aggr = (Aggregate) Aggregate.Clone();
                rv.Aggregate = aggr;
                aggr.Parent = rv;
            }

            return rv;
        }

        public override IKrlAggregate GetAggregate()
        {
            return this.Aggregate;
        }

        public override bool IsAggregate()
        {
            return true;
        }

        public override string ToKrl(IFormatterContext context)
        {
            return this.Aggregate.ToKrl(context);
        }

        public override bool TryGetAggregate(out IKrlAggregate aggregate)
        {
            aggregate = this.Aggregate;
            return true;
        }
    }
}
