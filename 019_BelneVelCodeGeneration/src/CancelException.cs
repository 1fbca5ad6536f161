/*
 * Signals a canceled code generation; every constructor uses the same message resource and key,
 * and only the string overload sets an explicit message.
 */
using System;

using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.CodeGeneration
{
	public class CancelException : LocalizableException
	{
		/// <summary>
		/// The cast makes null pick the Exception overload; a bare null would be ambiguous with the
		/// string one.
		/// </summary>
		public CancelException()
			: this((Exception)null)
		{ }

		public CancelException(Exception inner)
			: base(CreateMessageInfo(null), inner)
		{ }

		public CancelException(string message)
			: base(CreateMessageInfo(message))
		{ }

		private static MessageInfo CreateMessageInfo(string message)
		{
			var id = new MessageInfo(ExceptionSource.Atoms, 815)
			{
				Message = message,
				MessageResource = "BelneVel.CodeGeneration.Common",
				MessageKey = "CodegenerationCanceled"
			};

			return id;
		}
	}
}
