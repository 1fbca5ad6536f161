/*
 * Models an EXEC part that holds either a single expression or aggregate components, never both.
 * The Expression setter and AddComponent each throw once the other side is filled. Rendering
 * writes ' EXEC ' followed by the expression when one is present, and otherwise by Aggregate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Exec : KrlElement, IKrlExec
    {
        private readonly List<IKrlAggregateComponent> components = new List<IKrlAggregateComponent>();
        private IKrlExpression expression;

        public IKrlExpression Expression
        {
            get { return expression; }
            set
            {
                // Throws once any component has been added, even when null is assigned.
                if (components.Any())
                {
                    throw new System.InvalidOperationException("Exec can only have an expression or components");
                }

                expression = value;
            }
        }

        public IKrlAggregate Aggregate { get; internal set; }

        public override string ToKrl(IFormatterContext context)
        {
            var buffer = new StringBuilder(" EXEC ");
            if (Expression != null)
            {
                buffer.Append(Expression.ToKrl(context));
                return buffer.ToString();
            }

            // Renders Aggregate, not the components list filled by AddComponent. When there is no
            // expression and Aggregate is null, this call throws.
            buffer.Append(Aggregate.ToKrl());
            return buffer.ToString();
        }

        public void AddComponent(AggregateComponent component)
        {
            if (Expression != null)
            {
                throw new System.InvalidOperationException("Exec can only have an expression or components");
            }

            components.Add(component);
        }

        public override object Clone()
        {
            var clone = new Exec
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
            // The backing field is cloned directly, which bypasses the Expression setter's check.
            // Components are not copied.
            clone.expression = CloneProperty(clone, x => x.expression);
            clone.Aggregate = CloneProperty(clone, x => x.Aggregate);
            return clone;
        }
    }
}
