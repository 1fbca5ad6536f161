/*
 * Sets Force on an enclosing Brake and returns null, because no child node is created; other
 * parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerForce : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var brake = parent as Brake;
			if (brake != null)
			{
				brake.Force = true;
				return null;
			}
			return base.Transform(tree, parent);
		}
	}
}
