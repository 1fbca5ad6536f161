/*
 * Attaches a new EndSwitch to the enclosing Switch through SetEndSwitch and returns it; any other
 * parent is passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerEndSwitch : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var swtch = parent as Switch;
			if (swtch != null)
			{
				var endSwitch = new EndSwitch();
				swtch.SetEndSwitch(endSwitch);
				return endSwitch;
			}
			return base.Transform(tree, parent);
		}
	}
}
