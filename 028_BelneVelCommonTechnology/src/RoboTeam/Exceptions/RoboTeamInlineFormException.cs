/*
 * Abstract base for RoboTeam inline form exceptions; both constructors pass the message
 * description, and optionally an inner exception, straight to LocalizableException.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using System;

namespace BelneVel.Common.Technology.RoboTeam.Exceptions
{
	public abstract class RoboTeamInlineFormException : LocalizableException
	{
		protected RoboTeamInlineFormException(MessageInfo error)
			: base(error)
		{
		}

		protected RoboTeamInlineFormException(MessageInfo error, Exception innerException)
			: base(error, innerException)
		{
		}
	}
}
