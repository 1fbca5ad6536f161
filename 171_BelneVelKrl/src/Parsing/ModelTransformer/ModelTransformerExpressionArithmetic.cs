/*
 * Decides where an arithmetic-expression node lands in the model. Comparable entities, interrupts,
 * loops, analog I/O, circular and spline moves, waits, triggers, confirms, interrupt statements,
 * StopWhen and ConstVel each get a new ExpressionArithmetic in one slot, replacing what was there.
 * Parents that already are an arithmetic expression or entity are returned unchanged, so nested
 * nodes keep filling the same object. The checks run in a fixed order and the first match wins;
 * anything unmatched goes to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionArithmetic : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            ExpressionComparableEntity comp = parent as ExpressionComparableEntity;
            
            if (comp != null)
            {
                ExpressionArithmetic ae = new ExpressionArithmetic();
                comp.ArithmeticExpression = ae;
                return ae;
            }
            // For an Interrupt, this node becomes the Priority. The condition comes through
            // ModelTransformerExpression instead.
            Interrupt interrupt = parent as Interrupt;
            if (interrupt != null)
            {
                ExpressionArithmetic ae = new ExpressionArithmetic();
                interrupt.Priority = ae;
                return ae;
            }
            ExpressionArithmeticEntity entity = parent as ExpressionArithmeticEntity;
            if (entity != null)
            {
                return entity;
            }

            if (parent is ExpressionArithmetic)
            {
                return parent;
            }

            // Only To is set here. From is an Assignment created by ModelTransformerForFrom, so
            // the two ends of the loop come from different node kinds.
            if (parent is For)
            {
                For f = parent as For;
                ExpressionArithmetic e = new ExpressionArithmetic();
                f.To = e;
                return e;
            }

            if (parent is AninOn)
            {
                AninOn aio = parent as AninOn;
                ExpressionArithmetic e = new ExpressionArithmetic();
                aio.Expression = e;
                return e;
            }

            if (parent is AnoutOn)
            {
                AnoutOn ao = parent as AnoutOn;
                ExpressionArithmetic e = new ExpressionArithmetic();
                ao.Expression = e;
                return e;
            }

            // An arithmetic node under a circular move becomes its Angel; a second such node would
            // replace the first.
            Circ circ = parent as Circ;
            if (circ != null)
            {
                circ.Angel = new ExpressionArithmetic();
                return circ.Angel;
            }

            SplCirc sc = parent as SplCirc;
            if (sc != null)
            {
                sc.Angel = new ExpressionArithmetic();
                return sc.Angel;
            }

            SplCircRel scr = parent as SplCircRel;
            if (scr != null)
            {
                scr.Angel = new ExpressionArithmetic();
                return scr.Angel;
            }

            WaitSec ws = parent as WaitSec;
            if (ws != null)
            {
                ExpressionArithmetic e = new ExpressionArithmetic();
                ws.Seconds = e;
                return e;
            }

            // Handling depends on TriggerType, which ModelTransformerId sets from the Path or
            // Distance id. A Path trigger gets a new PathExpression, and a Distance trigger is
            // returned itself. A trigger of any other type falls through to the remaining checks.
            Trigger trig = parent as Trigger;
            if (trig != null)
            {
                if (trig.TriggerType == TriggerTypeEnum.Path)
                {
                    trig.PathExpression = new ExpressionArithmetic();
                    return trig.PathExpression;
                }
                else if (trig.TriggerType == TriggerTypeEnum.Distance)
                {
                    return trig;
                }
            }

            Confirm confirm = parent as Confirm;
            if (confirm != null)
            {
                confirm.Expression = new ExpressionArithmetic();
                return confirm.Expression;
            }

            // The interrupt number goes into Number. The statement kind is set separately by
            // ModelTransformerId from ON, OFF, ENABLE or DISABLE.
            InterruptStatement interruptStatement = parent as InterruptStatement;
            if (interruptStatement != null)
            {
                ExpressionArithmetic e = new ExpressionArithmetic();
                interruptStatement.Number = e;
                return interruptStatement.Number;
            }

            StopWhen stopWhen = parent as StopWhen;
            if (stopWhen != null)
            {
                stopWhen.PathExpression = new ExpressionArithmetic();
                return stopWhen.PathExpression;
            }

            ConstVel cvel = parent as ConstVel;
            if (cvel != null)
            {
                cvel.PathExpression = new ExpressionArithmetic();
                return cvel.PathExpression;                
            }
            return base.Transform(tree, parent);
        }
    }
}
