/*
 * Maps a comparison token inside an Expression to an EqualityOperator and stores it as that
 * expression's Operator; a parent that is not an Expression is passed to the base Transform.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEqualityOperator : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var expression = parent as Expression;
			if (expression != null)
			{
				EqualityOperatorType type;
				// The match is exact and case-sensitive; for example "<>" gives NotEqual. Any
				// token outside these six throws InvalidOperationException instead of reporting
				// through ErrorStrategy.
				switch (tree.Text)
				{
					case "==":
						type = EqualityOperatorType.Equal;
						break;
					case "<>":
						type = EqualityOperatorType.NotEqual;
						break;
					case "<":
						type = EqualityOperatorType.Less;
						break;
					case ">":
						type = EqualityOperatorType.Greater;
						break;
					case ">=":
						type = EqualityOperatorType.GreaterEqual;
						break;
					case "<=":
						type = EqualityOperatorType.LessEqual;
						break;
					default:
						throw new InvalidOperationException("Logical operator was not known: " + tree.Text);
				}
				expression.Operator = new EqualityOperator(type);
				return expression.Operator;
			}
			return base.Transform(tree, parent);
		}
	}
}
