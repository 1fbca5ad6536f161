/*
 * Creates an EndSpline node and attaches it to an enclosing SplineBlock or PtpSplineBlock through
 * SetEndSpline, then returns the new node; any other parent is passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEndSpline : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var splineEnd = new EndSpline();
			var splineBlock = parent as SplineBlock;
			if (splineBlock != null)
			{
				splineBlock.SetEndSpline(splineEnd);
				return splineEnd;
			}
			var ptpSplineBlock = parent as PtpSplineBlock;
			if (ptpSplineBlock != null)
			{
				ptpSplineBlock.SetEndSpline(splineEnd);
				return splineEnd;
			}

			// Neither spline block type matched, so the EndSpline created above stays unattached.
			return base.Transform(tree, parent);
		}
	}
}
