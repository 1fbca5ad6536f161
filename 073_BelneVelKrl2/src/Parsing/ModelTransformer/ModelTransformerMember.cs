/*
 * Adds a new, empty StrucMember to a struct declaration and returns whatever AddMember gives back.
 * Other parents go to the base transformer.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerMember : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                case StrucDeclaration strucDeclaration:
                    var strucMember = new StrucMember();
                    return strucDeclaration.AddMember(strucMember);
                default:
                    return base.Transform(tree, parent);
            }
        }
    }
}
