/*
 * Adds an empty FileHeaderMinorRevision to a Src or Dat parent and returns it, without reading the
 * token text; other parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFileAttribRel : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			if (parent is Src)
			{
				var attribute = new FileHeaderMinorRevision();
				(parent as Src).Add(attribute);
				return attribute;
			}
			if (parent is Dat)
			{
				var attribute = new FileHeaderMinorRevision();
				(parent as Dat).Add(attribute);
				return attribute;
			}

			return base.Transform(tree, parent);
		}
	}
}
