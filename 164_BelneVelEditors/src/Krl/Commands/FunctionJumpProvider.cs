/*
 * Resolves a call's function name to the function visible from that call and passes it to the base
 * class's JumpToFunction; a null call or an unresolved name does nothing.
 */
using BelneVel.Editors.Common;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Commands
{
	internal class FunctionJumpProvider : JumpProviderBase
	{
		private readonly IKrlCall call;

		public FunctionJumpProvider(JumpData jumpData, IKrlCall call)
			: base(jumpData)
		{
			this.call = call;
		}

		public override void Jump()
		{
			if (call == null)
			{
				return;
			}
			IKrlFunction visibleFunction = call.GetVisibleFunction(call.FunctionName);
			if (visibleFunction != null)
			{
				JumpToFunction(visibleFunction);
			}
		}
	}
}
