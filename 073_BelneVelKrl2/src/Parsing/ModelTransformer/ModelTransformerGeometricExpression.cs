/*
 * Creates a GeometricExpression for a point in a motion or spline statement and attaches it to the
 * parent node, chosen by the parent's runtime type. Transform tests the parent against a fixed
 * chain of types, and the first match wins. Motion and spline segment nodes get the new expression
 * as their Point. A SplineBlock gets a new SLin entry instead. A CircHelpPointTransporter gets a
 * HelpPoint on whichever circular target it carries. A parent GeometricExpression gets it as its
 * nested Expression. Any parent that matches none of these goes to
 * TransformerFallback<GeometricExpression>.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    internal class ModelTransformerGeometricExpression : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The object is created before the type checks, so each Point branch can use the same
            // instance; the SplineBlock and help-point branches create their own objects.
            var geometricExpression = new GeometricExpression();

            if (parent is Ptp)
            {
                ((Ptp)parent).Point = geometricExpression;
                return geometricExpression;
            }
            else if (parent is Lin)
            {
                ((Lin)parent).Point = geometricExpression;
                return geometricExpression;
            }
            else if (parent is Circ)
            {
                ((Circ)parent).Point = geometricExpression;
                return geometricExpression;
            }
            else if (parent is Spl)
            {
                ((Spl)parent).Point = geometricExpression;
                return geometricExpression;
            }
            else if (parent is SplineBlock)
            {
                // A point directly under a spline block becomes a new linear spline segment, which
                // is added to the block's entries and returned in place of a point.
                var slin = new SLin();
                ((SplineBlock)parent).AddEntry(slin);
                return slin;
            }
            else if (parent is SLin)
            {
                ((SLin)parent).Point = geometricExpression;
                return ((SLin)parent).Point;
            }
            else if (parent is SCirc)
            {
                ((SCirc)parent).Point = geometricExpression;
                return ((SCirc)parent).Point;
            }
            else if (parent is SPtp)
            {
                ((SPtp)parent).Point = geometricExpression;
                return ((SPtp)parent).Point;
            }
            else if (parent is RelativeSpline)
            {
                ((RelativeSpline)parent).Point = geometricExpression;
                return ((RelativeSpline)parent).Point;
            }
            else if (parent is AsyncPtp)
            {
                ((AsyncPtp)parent).Point = geometricExpression;
                return ((AsyncPtp)parent).Point;
            }
            else if (parent is ModelTransformerCircHelpPoint.CircHelpPointTransporter)
            {
                // Only the first non-null target among Circ, CircularSpline and SplCircRel gets
                // the help point, in that order. If all three are null, no branch returns, and
                // control reaches TransformerFallback at the end.
                if (((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).Circ != null)
                {
                    ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).Circ.HelpPoint = new GeometricExpression
                    {
                        Parent = ((ModelTransformerCircHelpPoint.CircHelpPointTransporter) parent).Circ
                    };
                    return ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).Circ.HelpPoint;
                }
                else if (((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).CircularSpline != null)
                {
                    ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).CircularSpline.HelpPoint = new GeometricExpression
                    {
                        Parent = ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).CircularSpline
                    };
                    return ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).CircularSpline.HelpPoint;
                }
                else if (((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).SplCircRel != null)
                {
                    ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).SplCircRel.HelpPoint = new GeometricExpression
                    {
                        Parent = ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).SplCircRel
                    };
                    return ((ModelTransformerCircHelpPoint.CircHelpPointTransporter)parent).SplCircRel.HelpPoint;
                }
            }
            else if (parent is GeometricExpression)
            {
                // A geometric expression inside another one is stored as the outer expression's
                // Expression, which allows nesting to any depth.
                var result = geometricExpression;
                ((GeometricExpression)parent).Expression = result;

                return result;
            }

            return TransformerFallback<GeometricExpression>(tree, parent);
        }
    }
}
