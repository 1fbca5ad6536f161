/*
 * Adds a new AggregateComponent to an Aggregate's component list or to an Exec. It returns the
 * component so child nodes can fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAggregateComponent : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var aggregate = parent as Aggregate;
            if (aggregate != null)
            {
                var aggregateComponent = new AggregateComponent();
                aggregate.Components.Add(aggregateComponent);
                return aggregateComponent;
            }

            // Exec receives the component through AddComponent instead of a list it exposes.
            var exec = parent as Exec;
            if (exec != null)
            {
                var aggregateComponent = new AggregateComponent();
                exec.AddComponent(aggregateComponent);
                return aggregateComponent;
            }
            return base.Transform(tree, parent);
        }
    }
}
