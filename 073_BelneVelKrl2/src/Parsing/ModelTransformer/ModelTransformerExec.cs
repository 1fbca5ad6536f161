/*
 * Creates an Exec, stores it on an enclosing Trigger and returns it; any other parent is passed to
 * the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExec : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var trigger = parent as Trigger;
			if (trigger != null)
			{
				var exec = new Exec();
				trigger.Exec = exec;
				return exec;
			}
			return base.Transform(tree, parent);
		}
	}
}
