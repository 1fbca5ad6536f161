/*
 * Places a new Expression into whichever statement or expression node is the parent. An Expression
 * parent is returned unchanged, so nested expression nodes reuse it. Most other parents get the
 * new Expression in their condition or expression slot, replacing what was there. A Call appends
 * it as an argument, and an arithmetic entity wraps it in ExpressionFactorExpression. Unmatched
 * parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpression : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Expression)
            {
                return parent;
            }

            // This instance is built before the type checks and is dropped if none match. The
            // StopWhen and MoveEmi cases build their own instances instead.
            Expression e = new Expression();

            Interrupt i = parent as Interrupt;
            if (i != null)
            {
                i.Condition = e;
                return e;
            }

            Assignment a = parent as Assignment;
            if (a != null)
            {
                a.Expression = e;
                return e;
            }

            // Arguments accumulate in order: each expression node under a call appends one, so a
            // call with two arguments ends with two entries.
            Call c = parent as Call;
            if (c != null)
            {
                c.Arguments.Add(e);
                return e;
            }

            If ifc = parent as If;
            if (ifc != null)
            {
                ifc.Expression = e;
                return e;
            }

            ExpressionArithmeticEntity aee = parent as ExpressionArithmeticEntity;
            if (aee != null)
            {
                // The entity receives the wrapper as its Factor, while the caller gets the inner
                // Expression.
                var factorExpression = new ExpressionFactorExpression { Expr = e };
                aee.Factor = factorExpression;
                return e;
            }

            Switch sw = parent as Switch;
            if (sw != null)
            {
                sw.Expression = e;
                return e;
            }

            While w = parent as While;
            if (w != null)
            {
                w.Expression = e;
                return e;
            }

            Until u = parent as Until;
            if (u != null)
            {
                u.Expression = e;
                return e;
            }

            WaitFor wf = parent as WaitFor;
            if (wf != null)
            {
                wf.Expression = e;
                return e;
            }

            Return r = parent as Return;
            if (r != null)
            {
                r.Expression = e;
                return e;
            }

            StopWhen stopWhen = parent as StopWhen;
            if (stopWhen != null)
            {
                stopWhen.Condition = new Expression();
                return stopWhen.Condition;
            }

            // MoveEmi takes two expressions in sequence: the first call fills Filter, and every
            // later call overwrites Exec. ModelTransformerFlt also sets Filter directly, so a
            // preceding filter node sends the next expression to Exec.
            MoveEmi emi = parent as MoveEmi;
            if (emi != null)
            {
                if (emi.Filter == null)
                {
                    emi.Filter = new Expression();
                    return emi.Filter;
                }
                else
                {
                    emi.Exec = new Expression();
                    return emi.Exec;
                }
            }
            return base.Transform(tree, parent);
        }
    }
}
