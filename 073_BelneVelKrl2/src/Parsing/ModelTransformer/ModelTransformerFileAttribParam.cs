/*
 * Splits a file-header parameter token into a key/value FileHeaderParameter and adds it to the
 * enclosing Src or Dat; other parents go to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFileAttribParam : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var src = parent as Src;
			if (src != null)
			{
				var attribute = new FileHeaderParameter();
				// Drops the first seven characters and splits the rest on '='; for example,
				// "A=B=C" gives Key "A" and Value "B".
				var keyValue = tree.Text.Substring(7).Split(new[] { '=' });
				attribute.Key = keyValue[0];
				attribute.Value = keyValue[1];
				src.Add(attribute);
				return attribute;
			}
			if (parent is Dat)
			{
				var attribute = new FileHeaderParameter();
				var keyValue = tree.Text.Substring(7).Split(new[] { '=' });
				attribute.Key = keyValue[0];
				attribute.Value = keyValue[1];
				(parent as Dat).Add(attribute);
				return attribute;
			}
			return base.Transform(tree, parent);
		}
	}
}
