/*
 * Builds MessageInfo records whose text comes from the assembly's embedded resources, and wraps
 * error records in the generator's two exception types. Error keys take the form
 * "ProjectGenerator_Error<code name>" and info keys take the form "ProjectGenerator_Info<code
 * name>". The numeric code is taken from the enum value. Messages are formatted with the invariant
 * culture. When no resource exists for a key, the code's name is used as the message text.
 */
using BelneVel.CoreUtil.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace BelneVel.ProjectGenerator
{
	public class MessageHelper
	{
		#region Fields

		private const string messageKeyPrefix = "ProjectGenerator_";
		private const string resourcesNamespace = "BelneVel.ProjectGenerator.Properties.Resources";

		/// <summary>
		/// Created on first access through CommonResourceManager and reused after that.
		/// </summary>
		private static ResourceManager resourceMan;

		#endregion

		#region Properties

		public static ResourceManager CommonResourceManager
		{
			get
			{
				if (resourceMan != null)
				{
					return resourceMan;
				}

				resourceMan = new ResourceManager(resourcesNamespace, typeof(MessageHelper).Assembly);
				return resourceMan;
			}
		}

		#endregion

		#region Error

		public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, Enum code, params string[] args)
		{
			return CreateErrorInfo(exceptionSource, code, null, args);
		}

		public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, Enum code, Exception ex, params string[] args)
		{
			// Concatenating the enum uses its name, not its number. For example, a code named
			// ParameterAllreadyExits gives the key "ProjectGenerator_ErrorParameterAllreadyExits",
			// while Convert.ToInt32 supplies the numeric id.
			var key = messageKeyPrefix + "Error" + code;
			var mi = new MessageInfo(exceptionSource, Convert.ToInt32(code))
			         {
				         MessageKey       = key,
				         Message          = GetMessage(key, code, args),
				         MessageResource  = resourcesNamespace,
				         MessageArguments = new List<string>(args),
				         Sender           = typeof(MessageHelper).Assembly.FullName
			         };
			// The full text of the exception, including its stack trace, is stored under the
			// "Exception" item key.
			if (ex != null)
			{
				mi.ItemList.Add("Exception", ex.ToString());
			}

			return mi;
		}

		public static ProjectGeneratorException CreateException(ExceptionSource exceptionSource, ProjectGeneratorErrorCode code, params string[] args)
		{
			return new ProjectGeneratorException(CreateErrorInfo(exceptionSource, code, args));
		}

		public static ProjectVerifyException CreateException(ExceptionSource exceptionSource, ProjectVerifyErrorCode code, params string[] args)
		{
			return new ProjectVerifyException(CreateErrorInfo(exceptionSource, code, args));
		}

		public static ProjectGeneratorException CreateException(ExceptionSource exceptionSource, ProjectGeneratorErrorCode code, Exception ex,
		                                                        params string[] args)
		{
			// The exception is also passed on as the inner exception, so callers can reach it both
			// through the message info and through InnerException.
			return new ProjectGeneratorException(CreateErrorInfo(exceptionSource, code, ex, args), ex);
		}

		public static ProjectVerifyException CreateException(ExceptionSource exceptionSource, ProjectVerifyErrorCode code, Exception ex, params string[] args)
		{
			return new ProjectVerifyException(CreateErrorInfo(exceptionSource, code, ex, args), ex);
		}

		#endregion Error

		#region MessageInfo

		public static MessageInfo CreateMessageInfo(ExceptionSource exceptionSource, MessageCode code, params string[] args)
		{
			return CreateMessageInfo(code, args);
		}

		public static MessageInfo CreateMessageInfo(MessageCode code, params string[] args)
		{
			var key = messageKeyPrefix + "Info" + code;
			// Info records carry the default ExceptionSource, whatever source the caller passes to
			// the other overload.
			var mi = new MessageInfo(default(ExceptionSource), (int)code)
			         {
				         MessageKey       = key,
				         Message          = GetMessage(key, code, args),
				         MessageResource  = resourcesNamespace,
				         MessageArguments = new List<string>(args),
				         Sender           = typeof(MessageHelper).Assembly.FullName
			         };
			return mi;
		}

		#endregion

		#region Auxilary

		private static string GetMessage(string key, Enum code, params string[] parameter)
		{
			// Ten placeholder slots back the format indices {0} to {9}. The given arguments
			// overwrite slots from the start, and any slot not filled keeps its "?Pn" marker. For
			// example, a template with {0} and {1} called with one argument shows "?P1" in the
			// second spot. More than ten arguments would not fit the array.
			var @params = new object[]
			              {
				              "?P0",
				              "?P1",
				              "?P2",
				              "?P3",
				              "?P4",
				              "?P5",
				              "?P6",
				              "?P7",
				              "?P8",
				              "?P9"
			              };
			if (parameter != null && parameter.Length > 0)
			{
				parameter.CopyTo(@params, 0);
			}

			var messageTemplate = CommonResourceManager.GetString(key);
			var message         = messageTemplate != null ? string.Format(CultureInfo.InvariantCulture, messageTemplate, @params) : code.ToString();

			return message;
		}

		#endregion
	}
}
