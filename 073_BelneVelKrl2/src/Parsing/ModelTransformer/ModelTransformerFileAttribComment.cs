/*
 * Adds a FileHeaderComment built from the token to a Src or Dat parent; other parents are passed
 * to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFileAttribComment : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var src = parent as Src;
			if (src != null)
			{
				var comment = new FileHeaderComment {
					Comment = tree.Text.Substring(9)
				};
				src.Add(comment);
				return comment;
			}
			if (parent is Dat)
			{
				var comment = new FileHeaderComment {
					Comment = tree.Text.Substring(9)
				};
				(parent as Dat).Add(comment);
				return comment;
			}
			return base.Transform(tree, parent);
		}
	}
}
