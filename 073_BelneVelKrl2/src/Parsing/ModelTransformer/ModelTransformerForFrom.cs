/*
 * Creates the starting Assignment of a For loop, stores it as From and returns it; other parents
 * are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerForFrom : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var forStatement = parent as For;
			if (forStatement != null)
			{
				forStatement.From = new Assignment();
				return forStatement.From;
			}
			return base.Transform(tree, parent);
		}
	}
}
