/*
 * Sets a new GeometricOperandAggregate as the Value of an enclosing GeometricExpression, replacing
 * any earlier value, and returns it; any other parent is passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExpressionGeometricSimpleAggregate : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var expression = parent as GeometricExpression;
			if (expression != null)
			{
				var value = new GeometricOperandAggregate();
				expression.Value = value;
				return value;
			}
			return base.Transform(tree, parent);
		}
	}
}
