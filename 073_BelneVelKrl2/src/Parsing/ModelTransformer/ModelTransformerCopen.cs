/*
 * Creates a Copen node and either appends it to a statement container or stores it as a trigger's
 * call; other parents go to the typed fallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCopen : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The fallback path does not use this instance.
            Copen copen = new Copen();

            if (parent is IStatementContainer)
            {
                IStatementContainer container = (IStatementContainer)parent;
                return container.Add(copen);
            }
            if (parent is Trigger)
            {
                ((Trigger)parent).Call = copen;
                return copen;
            }
            return TransformerFallback<Copen>(tree, parent);
        }
    }
}
