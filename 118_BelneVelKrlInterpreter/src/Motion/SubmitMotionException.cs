using System;
using System.Runtime.Serialization;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// An exception that is thrown when the submit interpreter attempts to execute a motion.
	/// </summary>
	[Serializable]
	public class SubmitMotionException : InterpreterException
	{
		/// <summary>
		/// Initializes a new <see cref="SubmitMotionException"/>.
		/// </summary>
		public SubmitMotionException()
			: base(InterpreterError.SubmitMotionNotAllowed)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="SubmitMotionException"/>.
		/// </summary>
		protected SubmitMotionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
