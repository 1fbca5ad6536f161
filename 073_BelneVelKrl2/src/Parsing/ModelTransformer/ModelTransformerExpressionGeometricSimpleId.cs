/*
 * Sets a new GeometricOperandId as the enclosing GeometricExpression's Value and returns that
 * operand, which is the value of the assignment expression; other parents go to the base
 * Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExpressionGeometricSimpleId : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var expression = parent as GeometricExpression;
			if (expression != null)
			{
				return (expression.Value = new GeometricOperandId());
			}
			return base.Transform(tree, parent);
		}
	}
}
