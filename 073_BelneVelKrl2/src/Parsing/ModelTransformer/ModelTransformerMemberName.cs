/*
 * Member names build no object of their own. Under an aggregate component or struct member the
 * parent itself is returned, and any other parent goes to the base transformer.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerMemberName : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                case AggregateComponent aggregateComponent:
                    return parent;
                case StrucMember strucMember:
                    return parent;
                default:
                    return base.Transform(tree, parent);
            }
        }
    }
}
