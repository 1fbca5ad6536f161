/*
 * Links a new EndWhile to its enclosing While in both directions, so each can reach the other, and
 * returns it; any other parent is passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEndWhile : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var whileStatement = parent as While;
			if (whileStatement != null)
			{
				var endWhile = new EndWhile();
				whileStatement.EndWhile = endWhile;
				endWhile.While = whileStatement;
				return endWhile;
			}
			return base.Transform(tree, parent);
		}
	}
}
