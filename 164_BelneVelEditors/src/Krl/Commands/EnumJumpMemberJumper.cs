/*
 * An IJumpProvider whose constructor ignores its JumpData and whose Jump has an empty body.
 */
using BelneVel.Editors.Common;

namespace BelneVel.Editors.Krl.Commands
{
	public class EnumJumpMemberJumper : IJumpProvider
	{
		public EnumJumpMemberJumper(JumpData data)
		{
		}

		public void Jump()
		{
		}
	}
}
