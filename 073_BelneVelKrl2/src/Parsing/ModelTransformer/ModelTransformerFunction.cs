/*
 * Creates a non-program Function for the current Module, adds it to a Src parent and switches
 * scope to it. Other parents go to TransformerFallback with a callback that sets IsProgram to
 * false.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerFunction : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var src = parent as Src;
			if (src != null)
			{
				var function = new Function(Module) { IsProgram = false };
				src.Add(function);
				SwitchScope(function);
				return function;
			}
			return TransformerFallback<Function>(tree, parent, o => o.IsProgram = false);
		}
	}
}
