/*
 * Creates a Brake with Force set to true. In a statement container it is added, and Add's result
 * is returned. Otherwise TransformerFallback must yield a Brake, as the cast requires, and Force
 * is set on it afterwards, so both paths give a forced brake.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30565),
        ModelTransformer(30657)
    ]
    internal class ModelTransformerBrakeF : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new Brake { Force = true });
            }

            Brake brake = (Brake)TransformerFallback<Brake>(tree, parent);
            brake.Force = true;

            return brake;
        }
    }
}
