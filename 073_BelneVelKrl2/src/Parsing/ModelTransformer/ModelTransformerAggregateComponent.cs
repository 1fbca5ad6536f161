/*
 * Creates an AggregateComponent and attaches it to the current parent, then returns it as the new
 * parent. Three parent kinds are checked in a fixed order: Aggregate, Exec and ConstantAggregate.
 * Any other parent goes to TransformerFallback. The class is exported through MEF as a
 * BaseModelTransformer.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30837)]
    internal class ModelTransformerAggregateComponent : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Aggregate aggregate = parent as Aggregate;

            if (aggregate != null)
            {
                // Only this branch passes the owning aggregate to the constructor. The Exec branch
                // below uses the parameterless constructor and lets AddComponent do the attaching.
                AggregateComponent aggregateComponent = new AggregateComponent(aggregate);
                aggregate.Components.Add(aggregateComponent);
                return aggregateComponent;
            }

            Exec execParent = parent as Exec;

            if (execParent != null)
            {
                AggregateComponent aggregateComponent = new AggregateComponent();
                execParent.AddComponent(aggregateComponent);
                return aggregateComponent;
            }

            ConstantAggregate constantAggregateParent = parent as ConstantAggregate;

            if (constantAggregateParent != null)
            {
                // For a constant aggregate, the component is built for and added to the wrapped
                // Value aggregate, not to the constant itself.
                AggregateComponent aggregateComponent = new AggregateComponent(constantAggregateParent.Value);
                constantAggregateParent.Value.Components.Add(aggregateComponent);
                return aggregateComponent;
            }

            return TransformerFallback<AggregateComponent>(tree, parent);
        }
    }
}
