/*
 * Exception type for code generation failures; it carries a localizable message description
 * through the RoboTeam inline form base.
 */
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Common.Technology.RoboTeam.Exceptions
{
	public class CodeGenerationException : RoboTeamInlineFormException
	{
		public CodeGenerationException(MessageInfo messageInfo)
			: base(messageInfo)
		{
		}
	}
}
