/*
 * Creates a VariableDeclaration for a variable_declaration tree node and adds it to the parent. It
 * goes to a DeclarationList through Add, or to the Statements of a Function, IfThen, IfElse, Loop,
 * While, Repeat, For or SwitchCase. The checks run in the written order, so a parent matching more
 * than one of these types would take the first branch. No Parent is assigned and no location error
 * is reported here, unlike the struc declaration transformer.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer {
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Transforms grammar block <c>variable_declaration</c> which represents <see cref="VariableDeclaration"/> objects.
    /// </summary>
    internal class ModelTransformerVariableDeclaration : BaseModelTransformer {
        public override object Transform(CommonTree tree, object parent) {
            // A declaration list takes the declaration through its Add method, while every other
            // branch appends directly to a Statements collection.
            if (parent is DeclarationList list) {
                var declaration = new VariableDeclaration();
                list.Add(declaration);
                return declaration;
            }

            if (parent is Function function) {
                var declaration = new VariableDeclaration();
                function.Statements.Add(declaration);
                return declaration;
            }

            if (parent is IfThen ifThen) {
                var declaration = new VariableDeclaration();
                ifThen.Statements.Add(declaration);
                return declaration;
            }

            if (parent is IfElse ifElse) {
                var declaration = new VariableDeclaration();
                ifElse.Statements.Add(declaration);
                return declaration;
            }

            if (parent is Loop loop) {
                var declaration = new VariableDeclaration();
                loop.Statements.Add(declaration);
                return declaration;
            }

            if (parent is While @while) {
                var declaration = new VariableDeclaration();
                @while.Statements.Add(declaration);
                return declaration;
            }

            if (parent is Repeat repeat) {
                var declaration = new VariableDeclaration();
                repeat.Statements.Add(declaration);
                return declaration;
            }

            if (parent is For @for) {
                var declaration = new VariableDeclaration();
                @for.Statements.Add(declaration);
                return declaration;
            }

            if (parent is SwitchCase sc) {
                var declaration = new VariableDeclaration();
                sc.Statements.Add(declaration);
                return declaration;
            }

            // Reached for any parent outside the nine listed types, including statement containers
            // not named above.
            return TransformerFallback<VariableDeclaration>(tree, parent);
        }
    }
}
