/*
 * Produces a Circ flagged as relative; it is appended to a statement container when there is one,
 * and otherwise built by the typed fallback and then flagged.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCircRel : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer container = parent as IStatementContainer;
            if (container != null)
                return container.Add(new Circ { IsRelative = true });

            Circ circ = (Circ)TransformerFallback<Circ>(tree, parent);
            // Set after the fallback so the flag also holds on that path.
            circ.IsRelative = true;

            return circ;
        }
    }
}
