/*
 * Creates the ExpressionGeometric that holds a position for motion statements and spline entries.
 * Ptp, Lin, Circ, Spl, the spline segment types, RelativeSpline and AsyncPtp get it as their
 * Point. A CircHelpPointTransporter routes it to the HelpPoint of the circular move it carries,
 * and a geometric parent gets it as its nested Expression. A Spline parent instead receives a new
 * SplLin entry, and that entry is returned so it can get its own Point. The simple aggregate, call
 * and id transformers then fill Value of the returned ExpressionGeometric.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionGeometric : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Ptp ptp = parent as Ptp;
            if (ptp != null)
            {
                ExpressionGeometric eGeo = new ExpressionGeometric();
                ptp.Point = eGeo;
                return eGeo;
            }
            Lin lin = parent as Lin;
            if (lin != null)
            {
                ExpressionGeometric eGeo = new ExpressionGeometric();
                lin.Point = eGeo;
                return eGeo;
            }
            Circ circ = parent as Circ;
            if (circ != null)
            {
                ExpressionGeometric eGeo = new ExpressionGeometric();
                circ.Point = eGeo;
                return eGeo;
            }
            Spl spl = parent as Spl;
            if (spl != null)
            {
                spl.Point = new ExpressionGeometric();
                return spl.Point;
            }
            // A bare point directly inside a spline block is treated as an SplLin entry and
            // appended to Entries in order.
            Spline spline = parent as Spline;
            if (spline != null)
            {
                SplLin splLin = new SplLin();
                spline.Entries.Add(splLin);
                return splLin;
            }
            else if (parent is SplLin)
            {
                (parent as SplLin).Point = new ExpressionGeometric();
                return (parent as SplLin).Point;
            }
            else if (parent is SplCirc)
            {
                (parent as SplCirc).Point = new ExpressionGeometric();
                return (parent as SplCirc).Point;
            }
            else if (parent is SplPtp)
            {
                (parent as SplPtp).Point = new ExpressionGeometric();
                return (parent as SplPtp).Point;
            }
            else if (parent is RelativeSpline)
            {
                (parent as RelativeSpline).Point = new ExpressionGeometric();
                return (parent as RelativeSpline).Point;
            }
            else if (parent is AsyncPtp)
            {
                (parent as AsyncPtp).Point = new ExpressionGeometric();
                return (parent as AsyncPtp).Point;
            }
            else if (parent is ModelTransformerCircHelpPoint.CircHelpPointTransporter)
            {
                var trans = parent as ModelTransformerCircHelpPoint.CircHelpPointTransporter;
                if (trans.Circ != null)
                {
                    trans.Circ.HelpPoint = new ExpressionGeometric();
                    return trans.Circ.HelpPoint;
                }
                if (trans.SplCirc != null)
                {
                    trans.SplCirc.HelpPoint = new ExpressionGeometric();
                    return trans.SplCirc.HelpPoint;
                }
                trans.SplCircRel.HelpPoint = new ExpressionGeometric();
                return trans.SplCircRel.HelpPoint;
            }
            else if (parent is ExpressionGeometric)
            {
                ExpressionGeometric eGeo = new ExpressionGeometric();
                (parent as ExpressionGeometric).Expression = eGeo;
                return eGeo;
            }
            return base.Transform(tree, parent);
        }
    }
}
