/*
 * Runs an action tree depth-first: each node executes before its children, and every child subtree
 * gets its own context from CreateChildContext on the parent's context.
 */
namespace Landalia.Projector.Logic
{
    using Landalia.Projector.ActionsCore;

    public class ExecutionEngine
    {
        public void Execute(ITree<IGeneratorAction> actionTree, IGenerationContext context)
        {
            actionTree.Item.Execute(context);
            foreach (var tree in actionTree.Nodes)
            {
                var contextCopy = context.CreateChildContext();
                this.Execute(tree, contextCopy);
            }
        }
    }
}
