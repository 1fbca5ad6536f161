/*
 * Adds a new FileHeaderAccess entry to a Src or Dat file node and returns it, without reading the
 * token text; other parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFileAttribAccess : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var src = parent as Src;
			if (src != null)
			{
				var access = new FileHeaderAccess();
				src.Add(access);
				return access;
			}
			var dat = parent as Dat;
			if (dat != null)
			{
				var access = new FileHeaderAccess();
				dat.Add(access);
				return access;
			}
			return base.Transform(tree, parent);
		}
	}
}
