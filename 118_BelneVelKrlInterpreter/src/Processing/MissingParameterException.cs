/*
 * Signals a call that lacks a required parameter. The base exception gets its error from
 * InterpreterError.DefaultParameterInvalid for the given name, and the name stays readable through
 * ParameterName.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	public class MissingParameterException : InvalidInvocationException
	{
		public string ParameterName { get; }

		public MissingParameterException(string parameterName)
			: base(InterpreterError.DefaultParameterInvalid(parameterName))
		{
			this.ParameterName = parameterName ?? throw new ArgumentNullException(nameof(parameterName));
		}

	}

}
