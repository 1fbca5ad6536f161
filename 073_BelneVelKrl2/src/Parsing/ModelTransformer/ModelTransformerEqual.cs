/*
 * Records an equals sign as a new EqualSign on a VariableDeclaration, ConstVel, TimeBlockEnd or
 * TimeBlockPart parent, checked in that order, and returns it; other parents go to
 * TransformerFallback.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEqual : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var declaration = parent as VariableDeclaration;
			if (declaration != null)
			{
				// Replaces any EqualSign set earlier on the same declaration.
				declaration.Equal = new EqualSign();
				return declaration.Equal;
			}
			var constVel = parent as ConstVel;
			if (constVel != null)
			{
				constVel.Equal = new EqualSign();
				return constVel.Equal;
			}
			var timeBlockEnd = parent as TimeBlockEnd;
			if (timeBlockEnd != null)
			{
				timeBlockEnd.Equal = new EqualSign();
				return timeBlockEnd.Equal;
			}
			var timeBlockPart = parent as TimeBlockPart;
			if (timeBlockPart != null)
			{
				timeBlockPart.Equal = new EqualSign();
				return timeBlockPart.Equal;
			}
			return TransformerFallback<EqualSign>(tree, parent);
		}
	}
}
