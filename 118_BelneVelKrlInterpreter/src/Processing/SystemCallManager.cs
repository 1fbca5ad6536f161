/*
 * Keeps the table of KRL system calls, keyed by function name without regard to case, and
 * dispatches Invoke to the handler stored under a name. The constructor fills the table from types
 * in its own assembly marked with SystemCallProviderAttribute. Each method carrying
 * SystemCallAttribute is wrapped in a StaticInvocation or an InstanceInvocation, depending on
 * whether an instance is supplied. Function registrations return IDisposable handles that delete
 * the name again. Separate lists hold channel-write resolvers, motion-driver resolvers and motion
 * sync handlers, and resolvers are picked by first match in the order they were added.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Reflection;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	internal class SystemCallManager : ISystemCallManager
	{
		private readonly Dictionary<string, IInvocationHandler> callRegistry;
		private readonly List<IChannelWriteResolver> channelWriteResolverRegistry;
		private readonly List<IMotionDriverCallResolver> motionDriverCallResolverRegistry;
		private readonly List<IMotionSyncHandler> motionSyncHandlerRegistry;

		public SystemCallManager()
		{
			this.callRegistry = new Dictionary<string, IInvocationHandler>(StringComparer.InvariantCultureIgnoreCase);
			this.channelWriteResolverRegistry = new List<IChannelWriteResolver>();
			this.motionDriverCallResolverRegistry = new List<IMotionDriverCallResolver>(1);
			this.motionSyncHandlerRegistry = new List<IMotionSyncHandler>(1);

			// Built-in providers from this assembly are registered during construction, so later
			// registrations must use names not already taken.
			this.RegisterAssembly(this.GetType().Assembly);
		}

		public bool Contains(string functionName)
		{
			if (functionName == null)
			{
				throw new ArgumentNullException(nameof(functionName));
			}

			return this.callRegistry.ContainsKey(functionName);
		}

		public ISignatureInfoProvider GetSignatureInfo(string functionName)
		{
			if (functionName == null)
			{
				throw new ArgumentNullException(nameof(functionName));
			}

			if (!this.callRegistry.TryGetValue(functionName, out IInvocationHandler invocationHandler))
			{
				return null;
			}

			return invocationHandler.GetSignatureInfo();
		}

		/// <summary>
		/// Static methods get no instance; otherwise a new instance of the declaring type is
		/// created with its parameterless constructor. No signature info is attached.
		/// </summary>
		public IDisposable RegisterFunction(string functionName, MethodInfo methodInfo)
		{
			if (methodInfo.IsStatic)
			{
				return this.RegisterFunction(functionName, methodInfo, null, null);
			}

			var instance = Activator.CreateInstance(methodInfo.DeclaringType ?? throw new ArgumentOutOfRangeException(nameof(methodInfo), "The DeclaringType of the given methodInfo can not be null."));
			return this.RegisterFunction(functionName, methodInfo, instance, null);
		}

		public IDisposable RegisterFunction(string functionName, MethodInfo methodInfo, object instance)
		{
			if (methodInfo.IsStatic)
			{
				throw new ArgumentOutOfRangeException(nameof(methodInfo), "The given methodInfo points to a static method. Use overload without instance.");
			}

			return this.RegisterFunction(functionName, methodInfo, instance, null);
		}

		/// <summary>
		/// Returns no registration handle; a duplicate name throws ArgumentException.
		/// </summary>
		public void RegisterHandler(IInvocationHandler invocationHandler)
		{
			this.callRegistry.Add(invocationHandler.FunctionName, invocationHandler);
		}

		public void RegisterAssembly(Assembly assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}

			var providerTypes = this.FindProviders(assembly);
			foreach (var providerType in providerTypes)
			{
				this.RegisterType(providerType);
			}
		}

		/// <summary>
		/// GetMethods lists public methods only, inherited ones included. One instance of the type
		/// is created at the first non-static system call method and shared by all its instance
		/// methods. A type with only static calls is never instantiated.
		/// </summary>
		public void RegisterType(Type type)
		{
			var instance = (object)null;
			foreach (var methodInfo in type.GetMethods())
			{
				var attribute = methodInfo.GetCustomAttribute<SystemCallAttribute>();
				if (attribute != null)
				{
					this.RegisterFunction(attribute.FunctionName, methodInfo, this.GetInstance(methodInfo, ref instance, type), attribute, attribute.ForwardParameterEvaluationExceptions);
				}
			}
		}

		/// <summary>
		/// Registers every attributed public method against the given instance and returns one
		/// handle that removes all of them. Example with methods f and g: the first CombineWith
		/// stores f's removal in the empty registration, and the second wraps it in a new
		/// registration that removes f, then g. With no attributed methods, the handle is named by
		/// instance.ToString() and does nothing.
		/// </summary>
		public IDisposable RegisterInstance(object instance)
		{
			var registration = (CallRegistration)null;
			foreach (var methodInfo in instance.GetType().GetMethods())
			{
				var attr = methodInfo.GetCustomAttribute<SystemCallAttribute>();
				if (attr != null)
				{
					var root = this.RegisterFunction(attr.FunctionName, methodInfo, instance, attr, attr.ForwardParameterEvaluationExceptions);
					registration = this.GetCallRegistration(instance, ref registration)
						.CombineWith(root.Dispose);
				}
			}

			return this.GetCallRegistration(instance, ref registration);
		}

		/// <summary>
		/// Unknown names raise InvalidInvocationException with a FunctionNotFound error; exceptions
		/// from the handler pass through unchanged.
		/// </summary>
		public object Invoke(string functionName, IInvocationContext context, IList<object> arguments)
		{
			if (this.callRegistry.TryGetValue(functionName, out IInvocationHandler invocationHandler))
			{
				return invocationHandler.Invoke(context, arguments);
			}

			throw new InvalidInvocationException(InterpreterError.FunctionNotFound(functionName));
		}

		public void RegisterChannelWriteResolver(IChannelWriteResolver channelWriteResolver)
		{
			this.channelWriteResolverRegistry.Add(channelWriteResolver);
		}

		public void RegisterMotionDriverCallResolver(IMotionDriverCallResolver motionDriverCallResolver)
		{
			this.motionDriverCallResolverRegistry.Add(motionDriverCallResolver);
		}

		/// <summary>
		/// Resolvers are asked in registration order; the first that can handle the device wins,
		/// and null means none can.
		/// </summary>
		public IMotionDriverCallResolver GetMotionDriverCallResolver(string deviceName)
			=> this.motionDriverCallResolverRegistry.FirstOrDefault(r => r.CanHandle(deviceName));

		public IEnumerable<IMotionSyncHandler> GetMotionSyncHandlers()
			=> this.motionSyncHandlerRegistry;

		public void RegisterMotionSyncHandler(IMotionSyncHandler motionSyncHandler)
			=> this.motionSyncHandlerRegistry.Add(motionSyncHandler);

		/// <summary>
		/// Uses the same first-match rule as motion drivers, but no match throws
		/// NotSupportedException with the call's KRL text.
		/// </summary>
		public void InvokeChannelWrite(IChannelWriteCall channelWriteCall)
		{
			var resolver = this.channelWriteResolverRegistry.FirstOrDefault(c => c.CanExecute(channelWriteCall));
			if (resolver == null)
			{
				throw new NotSupportedException(channelWriteCall.Call.ToKrl() + " is not supported.");
			}

			resolver.Execute(channelWriteCall);
		}

		/// <summary>
		/// strlen gets a dedicated evaluation. Every other call uses the general one with the
		/// forwarding flag of its registered handler, which is false for unregistered names.
		/// </summary>
		public IEvaluateProcessor CreateCallParameterEvaluation(IKrlCall call, IEvaluator mainEvaluator)
		{
			if ("strlen".Equals(call.FunctionName, StringComparison.InvariantCultureIgnoreCase))
			{
				return new StrLenParameterEvaluation(call, mainEvaluator, this);
			}
			else
			{
				return new CallParameterEvaluation(call, mainEvaluator, this)
				{
					ForwardExceptionsToParameter = this.AreParameterEvaluationExceptionsForwarded(call.FunctionName),
				};
			}
		}

		private IEnumerable<Type> FindProviders(Assembly assembly)
		{
			foreach (var type in assembly.GetTypes())
			{
				if (type.GetCustomAttribute<SystemCallProviderAttribute>() != null)
				{
					yield return type;
				}
			}
		}

		private IDisposable RegisterFunction(string functionName, MethodInfo methodInfo, object instance, ISignatureInfoProvider signatureInfo)
		{
			return this.RegisterFunction(functionName, methodInfo, instance, signatureInfo, false);
		}

		/// <summary>
		/// A null instance selects StaticInvocation, whose constructor then rejects a non-static
		/// method.
		/// </summary>
		private IDisposable RegisterFunction(string functionName, MethodInfo methodInfo, object instance, ISignatureInfoProvider signatureInfo, bool forwardParameterEvaluationExceptions)
		{
			if (functionName == null)
			{
				throw new ArgumentNullException(nameof(functionName));
			}

			if (methodInfo == null)
			{
				throw new ArgumentNullException(nameof(methodInfo));
			}

			ReflectionInvocation invocationHandler;
			if (instance == null)
			{
				invocationHandler = new StaticInvocation(functionName, methodInfo, signatureInfo, forwardParameterEvaluationExceptions);
			}
			else
			{
				invocationHandler = new InstanceInvocation(functionName, methodInfo, instance, signatureInfo, forwardParameterEvaluationExceptions);
			}

			// Add throws ArgumentException for a name already present, compared
			// case-insensitively.
			this.callRegistry.Add(functionName, invocationHandler);
			// The handle removes by name, so disposing it twice is harmless, and it removes
			// whatever handler holds that name at that time.
			return CallRegistration.CreateNew(functionName, () => { this.callRegistry.Remove(functionName); });
		}

		private bool AreParameterEvaluationExceptionsForwarded(string functionName)
		{
			if (functionName == null)
			{
				throw new ArgumentNullException(nameof(functionName));
			}

			return this.callRegistry.TryGetValue(functionName, out IInvocationHandler invocation)
				&& invocation.ForwardParameterEvaluationExceptions;
		}

		/// <summary>
		/// The ref parameter caches the created instance for the caller's loop.
		/// </summary>
		private object GetInstance(MethodInfo methodInfo, ref object instance, Type type)
		{
			if (methodInfo.IsStatic)
			{
				return null;
			}
			else
			{
				return instance ?? (instance = Activator.CreateInstance(type));
			}
		}

		/// <summary>
		/// Creates the empty registration on first use and stores it through ref.
		/// </summary>
		private CallRegistration GetCallRegistration(object instance, ref CallRegistration registration)
		{
			return registration ?? (registration = CallRegistration.CreateNew(instance.ToString()));
		}

		/// <summary>
		/// Disposable handle that runs an optional removal action; Name only feeds the debugger
		/// display.
		/// </summary>
		[DebuggerDisplay("{" + nameof(Name) + "}")]
		private class CallRegistration : IDisposable
		{
			private Action action;

			private CallRegistration(string name, Action onDispose)
			{
				this.Name = name ?? throw new ArgumentNullException(nameof(name));
				this.action = onDispose;
			}

			private CallRegistration(string name)
				: this(name, null)
			{
			}

			public void Dispose()
			{
				this.action?.Invoke();
			}

			private string Name { get; set; }

			public static CallRegistration CreateNew(string name)
			{
				return new CallRegistration(name);
			}

			public static CallRegistration CreateNew(string name, Action action)
			{
				return new CallRegistration(name, action);
			}

			/// <summary>
			/// Mutates this instance when it has no action yet; otherwise it returns a new wrapper,
			/// so callers must keep the returned object. The wrapper runs the earlier action first,
			/// then the new one.
			/// </summary>
			public CallRegistration CombineWith(Action onDispose)
			{
				if (this.action == null)
				{
					this.action = onDispose;
					return this;
				}
				else
				{
					return new CallRegistration(this.Name, () =>
					{
						this.action();
						onDispose();
					});
				}
			}
		}
	}

}
