using System;
using System.Collections.Generic;
using System.Reflection;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
	/// <summary>
	/// Provides simple invocation on instances.
	/// </summary>
	internal class InstanceInvocation : ReflectionInvocation
	{
		private readonly object instance;

		/// <summary>
		/// Initializes a new instance of the <see cref="InstanceInvocation"/> class.
		/// </summary>
		/// <param name="functionName">The function name.</param>
		/// <param name="method">The method.</param>
		/// <param name="instance">The instance.</param>
		/// <param name="signatureInfo">The signature info provider.</param>
		/// <param name="forwardParameterEvaluationExceptions">
		/// A value indicating whether to forward occurring parameter evaluation exceptions or wrap them in an <see cref="InvalidInvocationException"/>
		/// </param>
		public InstanceInvocation(string functionName, MethodInfo method, object instance, ISignatureInfoProvider signatureInfo, bool forwardParameterEvaluationExceptions)
            : base(functionName, method, signatureInfo, forwardParameterEvaluationExceptions)
		{
            this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
		}

		/// <summary>
		/// Invokes a callee.
		/// </summary>
		/// <param name="context">The invocation context.</param>
		/// <param name="arguments">The sargument list.</param>
		/// <returns>The result.</returns>
		public override object Invoke(IInvocationContext context, IList<object> arguments)
		{
			try
			{
				// Argument conversion happens inside the try, so conversion errors are not
				// unwrapped here and propagate as thrown by CreateArguments.
				var parameters = this.CreateArguments(this.Method, context, arguments);

				return this.Method.Invoke(this.instance, parameters);
			}
			catch (TargetInvocationException invocationException)
			{
				// Rethrows the callee's own exception so callers see it instead of the reflection
				// wrapper; this resets its stack trace.
				if (invocationException.InnerException != null)
					throw invocationException.InnerException;

				throw;
			}
		}
	}
}
