/*
 * Gives an enclosing MoveEmi a new Filter Expression, replacing any earlier one, and returns it;
 * other parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFlt : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var moveEmi = parent as MoveEmi;
			if (moveEmi != null)
			{
				moveEmi.Filter = new Expression();
				return moveEmi.Filter;
			}
			return base.Transform(tree, parent);
		}
	}
}
