/*
 * Creates an EndLoop linked back to the parent Loop, stores it as the loop's end and returns it;
 * other parents defer to the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEndLoop : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Loop loopExpression = parent as Loop;
            if (loopExpression != null)
            {
                EndLoop endLoop = new EndLoop();
                endLoop.Loop = loopExpression;

                loopExpression.EndLoop = endLoop;
                return endLoop;
            }
            return base.Transform(tree, parent);
        }
    }
}
