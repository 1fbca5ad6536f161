/*
 * Creates an Addition to hold a delay expression, stores it as a trigger's delay or an analog
 * output's delay, and returns it; other parents defer to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDelay : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Trigger)
            {
                Trigger trigger = parent as Trigger;
                Addition result = new Addition();
                trigger.DelayExpression = result;
                return result;
            }
            if (parent is AnalogOutput)
            {
                (parent as AnalogOutput).Delay = new Addition();
                return (parent as AnalogOutput).Delay;
            }
            return base.Transform(tree, parent);
        }
    }
}
