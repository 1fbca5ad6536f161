/*
 * Records a file-header user entry as a FileHeaderUser on a Src or Dat parent; other parents are
 * passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFileAttribUser : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var src = parent as Src;
			if (src != null)
			{
				// Drops the first five characters and any leading spaces; if nothing remains,
				// IdString is stored as null rather than as an empty string.
				var idString = tree.Text.Remove(0, 5).TrimStart(' ');
				var user = new FileHeaderUser { IdString = string.IsNullOrEmpty(idString) ? null : idString };
				src.Add(user);
				return user;
			}
			var dat = parent as Dat;
			if (dat != null)
			{
				var idString = tree.Text.Remove(0, 5).TrimStart(' ');
				var user = new FileHeaderUser { IdString = string.IsNullOrEmpty(idString) ? null : idString };
				dat.Add(user);
				return user;
			}
			return base.Transform(tree, parent);
		}
	}
}
