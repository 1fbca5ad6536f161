/*
 * Turns an exception into an error-severity wizard message, using the Error text of a
 * LocalizableException and otherwise the exception's own Message.
 */
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.CoreUtil.ExceptionHandling;
using System;

namespace BelneVel.RuntimeTools.RobotExchange
{
	public class MessageHelper
	{
		public static Message CreateErrorMessage(Exception ex)
		{
			if (ex is LocalizableException)
			{
				return new Message(((LocalizableException)ex).Error.Message, Severity.Error);
			}

			return new Message(ex.Message, Severity.Error);
		}
	}
}
