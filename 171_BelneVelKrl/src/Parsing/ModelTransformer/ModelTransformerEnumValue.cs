/*
 * Turns an enum-value tree node into model state, depending on the parent it appears under. Under
 * an arithmetic entity, a constant holder or a switch case, it creates a fresh ConstantEnum and
 * stores it in the parent, checked in that order. Under Lin, Ptp, Circ or RelativeSpline, the
 * token text BASE or TOOL sets the motion's RelativeDirection instead. A motion parent with other
 * text moves on to the later checks, and anything unmatched ends in
 * BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEnumValue : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The entity case wraps the constant in ExpressionFactorConstant and installs it as
            // the entity's Factor, replacing any earlier factor. The caller receives the inner
            // constant, not the wrapper.
            ExpressionArithmeticEntity ege = parent as ExpressionArithmeticEntity;
            
            if (ege != null)
            {
                ExpressionFactorConstant efc = new ExpressionFactorConstant(GetConstantEnum());
                ege.Factor = efc;
                return efc.Constant;
            }
            
            // This is checked after the entity case, so a parent that is both kinds takes the
            // factor path.
            IConstantHolding holder = parent as IConstantHolding;
            
            if (holder != null)
            {
                holder.Constant = GetConstantEnum();
                return holder.Constant;
            }

            // A switch case can hold several labels, so the constant is appended to SwitchIds
            // rather than replacing anything.
            SwitchCase sc = parent as SwitchCase;
            if (sc != null)
            {
                ConstantEnum c = GetConstantEnum();
                sc.SwitchIds.Add(new ConstantValueSwitchId(c));
                return c;
            }

            Lin lin = parent as Lin;
            if (lin != null)
            {
                // ToLowerInvariant makes the match case-insensitive, so Base, BASE and base all
                // select the same direction. The returned ConstantEnum is not stored anywhere;
                // only the direction is recorded.
                string txt = tree.Text.ToLowerInvariant();
                if (txt == "base")
                {
                    lin.RelativeDirection = RelativeDirection.Base;
                    return new ConstantEnum();
                }
                if (txt == "tool")
                {
                    lin.RelativeDirection = RelativeDirection.Tool;
                    return new ConstantEnum();
                }
            }

            Ptp ptp = parent as Ptp;
            if (ptp != null)
            {
                string txt = tree.Text.ToLowerInvariant();
                if (txt == "base")
                {
                    ptp.RelativeDirection = RelativeDirection.Base;
                    return new ConstantEnum();
                }
                if (txt == "tool")
                {
                    ptp.RelativeDirection = RelativeDirection.Tool;
                    return new ConstantEnum();
                }
            }

            Circ circ = parent as Circ;
            if (circ != null)
            {
                string txt = tree.Text.ToLowerInvariant();
                if (txt == "base")
                {
                    circ.RelativeDirection = RelativeDirection.Base;
                    return new ConstantEnum();
                }
                if (txt == "tool")
                {
                    circ.RelativeDirection = RelativeDirection.Tool;
                    return new ConstantEnum();
                }
            }

            RelativeSpline relSpl = parent as RelativeSpline;
            if (relSpl != null)
            {
                string txt = tree.Text.ToLowerInvariant();
                if (txt == "base")
                {
                    relSpl.RelativeDirection = RelativeDirection.Base;
                    return new ConstantEnum();
                }
                if (txt == "tool")
                {
                    relSpl.RelativeDirection = RelativeDirection.Tool;
                    return new ConstantEnum();
                }
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Each call yields a separate, empty ConstantEnum. ModelTransformerId sets Value to '#'
        /// plus the id text when a ConstantEnum is the parent it receives.
        /// </summary>
        private static ConstantEnum GetConstantEnum()
        {
            return new ConstantEnum();
        }
    }
}
