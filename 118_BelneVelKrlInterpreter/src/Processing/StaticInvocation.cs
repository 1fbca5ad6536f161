/*
 * Reflection handler for static methods: the base class builds the arguments and the method is
 * invoked with no target object.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Reflection;

	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	internal class StaticInvocation : ReflectionInvocation
	{
		public StaticInvocation(string functionName, MethodInfo method, ISignatureInfoProvider signatureInfo, bool forwardParameterExceptions)
			: base(functionName, method, signatureInfo, forwardParameterExceptions)
		{
			// Runs after the base constructor has already rejected a null method.
			if (!method.IsStatic)
			{
				throw new ArgumentOutOfRangeException(nameof(method), "The given MethodInfo must point to a static method");
			}
		}

		public override object Invoke(IInvocationContext context, IList<object> arguments)
		{
			try
			{
				var parameter = this.CreateArguments(this.Method, context, arguments);
				return this.Method.Invoke(null, parameter);
			}
			catch (TargetInvocationException exception)
			{
				if (exception.InnerException != null)
				{
					throw exception.InnerException;
				}

				throw;
			}
		}

	}

}
