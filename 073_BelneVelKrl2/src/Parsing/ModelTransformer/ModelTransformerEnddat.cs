/*
 * Closes a data file's declaration list: the keyword text is stored as a KeywordWithComment in
 * EndDat, SwitchScope is called with null, and the keyword is returned. Other parents defer to the
 * base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEnddat : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            DeclarationList parentExpression = parent as DeclarationList;
            if (parentExpression != null)
            {
                parentExpression.EndDat = new KeywordWithComment(tree.Text);
                SwitchScope(null);
                return parentExpression.EndDat;
            }
            return base.Transform(tree, parent);
        }
    }
}
