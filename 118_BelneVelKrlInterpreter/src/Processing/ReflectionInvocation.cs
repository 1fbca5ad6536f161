/*
 * Base for invocation handlers that call a CLR method through reflection. It stores the KRL
 * function name, the target method and its signature provider. It builds the argument array the
 * method expects from the evaluated KRL arguments, filling gaps with type defaults. Subclasses
 * decide how the method is invoked.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;
	using ParameterInfo = System.Reflection.ParameterInfo;

	internal abstract class ReflectionInvocation : IInvocationHandler
	{
		private readonly ISignatureInfoProvider signatureInfo;

		public string FunctionName { get; }

		public bool ForwardParameterEvaluationExceptions { get; }

		public abstract object Invoke(IInvocationContext context, IList<object> arguments);

		protected ReflectionInvocation(string functionName, MethodInfo method, ISignatureInfoProvider signatureInfo, bool forwardParameterEvaluationExceptions)
		{
			this.FunctionName = functionName ?? throw new ArgumentNullException(nameof(functionName));
			this.Method = method ?? throw new ArgumentNullException(nameof(method));
			this.ForwardParameterEvaluationExceptions = forwardParameterEvaluationExceptions;
			this.signatureInfo = signatureInfo;
		}

		public ISignatureInfoProvider GetSignatureInfo()
			=> this.signatureInfo;

		protected MethodInfo Method { get; }

		/// <summary>
		/// Invokes GetDefaultGeneric for the runtime type to obtain default(T): null for reference
		/// types and a boxed zero value for value types, for example 0 for int.
		/// </summary>
		public object GetDefault(Type t)
			=> this.GetType().GetMethod(nameof(GetDefaultGeneric))
				?.MakeGenericMethod(t).Invoke(this, null);

		public T GetDefaultGeneric<T>()
			=> default(T);

		/// <summary>
		/// Parameters typed IInvocationContext receive the context and consume no argument.
		/// Example: for a method (IInvocationContext c, int a, int b) with arguments [5], the
		/// result is [context, 5, 0].
		/// </summary>
		protected object[] CreateArguments(MethodInfo methodInfo, IInvocationContext context, IList<object> arguments)
		{
			// Unless forwarding is on, the first Exception value among the arguments is rethrown
			// instead of calling the method.
			if (!this.ForwardParameterEvaluationExceptions)
			{
				var exception = arguments.OfType<Exception>().FirstOrDefault();
				if (exception != null)
				{
					throw exception;
				}
			}

			var argumentCount = 0;
			var resultList = new List<object>();
			foreach (var parameter in methodInfo.GetParameters())
			{
				if (parameter.ParameterType == typeof(IInvocationContext))
				{
					resultList.Add(context);
				}
				else
				{
					var parameterValue = this.GetValueOrDefault(parameter, argumentCount, arguments);
					resultList.Add(parameterValue);
					argumentCount++;
				}
			}

			return resultList.ToArray();
		}

		protected bool IsParamsArg(ParameterInfo parameter)
		{
			foreach (var attribute in parameter.CustomAttributes)
			{
				if (attribute.AttributeType == typeof(ParamArrayAttribute))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The count check comes first, so a params parameter with no remaining arguments gets the
		/// default of its array type, which is null. Otherwise it receives every argument from
		/// index onward as an object[].
		/// </summary>
		private object GetValueOrDefault(ParameterInfo parameter, int index, IList<object> arguments)
		{
			if (arguments.Count <= index)
			{
				return this.GetDefault(parameter.ParameterType);
			}

			if (this.IsParamsArg(parameter))
			{
				return arguments.Skip(index).ToArray();
			}
			else
			{
				return arguments[index];
			}
		}
	}
}
