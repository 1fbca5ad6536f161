/*
 * Builds RoboTeam exceptions from a message key and optional arguments by filling a MessageInfo
 * and creating the requested exception type through reflection.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Collections.Generic;

namespace BelneVel.Common.Technology.RoboTeam.Exceptions
{
	internal static class ExceptionHelper
	{
		internal static T GetException<T>(string messageKey, params string[] parameters) where T : RoboTeamInlineFormException
		{
			MessageInfo messageInfo = new MessageInfo();
			messageInfo.MessageKey = messageKey;
			// A params call with no arguments gives an empty array, not null, so MessageArguments
			// stays unset only when null is passed explicitly.
			if (parameters != null)
			{
				messageInfo.MessageArguments = new List<string>(parameters);
			}
			// T needs a public constructor taking a MessageInfo, as CodeGenerationException has;
			// otherwise Activator throws instead of returning.
			return Activator.CreateInstance(typeof(T), messageInfo) as T;
		}
	}
}
