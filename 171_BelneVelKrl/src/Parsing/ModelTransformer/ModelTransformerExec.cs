/*
 * Creates an Exec for a Trigger parent, stores it as the trigger's Exec and returns it;
 * ModelTransformerId fills it with an Expression. Other parents go to the base.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExec : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Trigger trigger = parent as Trigger;
            if (trigger != null)
            {
                Exec exec = new Exec();
                trigger.Exec = exec;
                return exec;
            }
            return base.Transform(tree, parent);
        }
    }
}
