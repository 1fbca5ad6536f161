/*
 * Turns a case label into a new SwitchCase appended to the parent Switch's case list, so cases
 * keep the order in which they are transformed; other parents go to the typed fallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerCase : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Switch)
            {
                Switch switchExpression = (Switch)parent;
                SwitchCase switchCase = new SwitchCase();
                switchExpression.Cases.Add(switchCase);
                return switchCase;
            }
            return TransformerFallback<SwitchCase>(tree, parent);
        }
    }
}
