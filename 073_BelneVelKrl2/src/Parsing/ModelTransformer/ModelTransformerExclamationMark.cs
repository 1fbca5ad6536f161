/*
 * Gives a MovementBase or SplineSegment parent a NoPointOperator and returns it. If that motion is
 * relative, an InvalidNoPointOperator error is reported, but the operator is still attached. Other
 * parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExclamationMark : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var movement = parent as MovementBase;
			if (movement != null)
			{
				movement.NoPointOperator = new NoPointOperator();
				if (movement.IsRelative)
				{
					// Marks one character at the token's one-based column; for example,
					// CharPositionInLine 4 is reported as column 5 with length 1.
					var message = new Message(File, Resources.InvalidNoPointOperator, tree.Line, tree.CharPositionInLine + 1, 1);
					ErrorStrategy.ReportError(ErrorSource.Transformer, File, message);
				}
				return movement.NoPointOperator;
			}
			var splineSegment = parent as SplineSegment;
			if (splineSegment != null)
			{
				splineSegment.NoPointOperator = new NoPointOperator();
				if (splineSegment.IsRelative)
				{
					var message = new Message(File, Resources.InvalidNoPointOperator, tree.Line, tree.CharPositionInLine + 1, 1);
					ErrorStrategy.ReportError(ErrorSource.Transformer, File, message);
				}
				return splineSegment.NoPointOperator;
			}
			return base.Transform(tree, parent);
		}
	}
}
