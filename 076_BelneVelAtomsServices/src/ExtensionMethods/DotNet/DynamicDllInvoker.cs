#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

#endregion

namespace BelneVel.AtomsServices.ExtensionMethods.DotNet
{
	/// <summary>
	/// Builds P/Invoke delegates at run time and caches one delegate per function, library and
	/// entry point.
	/// </summary>
	public static class DynamicDllInvoker
	{
		/// <summary>
		/// remember know dynamic dll functions
		/// </summary>
		private static readonly IDictionary<string, object> KnownFunctions = new Dictionary<string, object>(3);

		/// <summary>
		/// Creates the dynamic invoke function for a dynamic library.
		/// </summary>
		/// <typeparam name="T">The delegate type of the dynamic invoke.</typeparam>
		/// <param name="functionName">The name of the dynamic functions</param>
		/// <param name="library">The library name.</param>
		/// <param name="entryPoint">The alias function name.</param>
		/// <returns></returns>
		public static T CreateDynamicDllInvoke<T>(string functionName, string library, string entryPoint = null)
		{
			// A null or empty entry point falls back to the function name.
			if (string.IsNullOrEmpty(entryPoint)) entryPoint = functionName;
			// The key is lowercased, so names that differ only in case share one delegate.
			var knownFunctionHash = (functionName + library + entryPoint).ToLowerInvariant();
			// Lookup and creation share the lock, so each key builds its dynamic assembly only
			// once. Run-only assemblies stay loaded for the app domain's lifetime.
			lock (KnownFunctions)
			{
				if (!KnownFunctions.ContainsKey(knownFunctionHash))
				{
					var assemblyName = new AssemblyName("DynamicDllInvoke");
					AssemblyBuilder assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName,
						AssemblyBuilderAccess.Run);
					ModuleBuilder moduleBuilder = assemblyBuilder.DefineDynamicModule("DynamicDllModule");
					TypeBuilder typeBuilder = moduleBuilder.DefineType("DynamicDllInvokeType", TypeAttributes.Public | TypeAttributes.UnicodeClass);
					// T must be a delegate type; its Invoke signature becomes the native
					// signature.
					MethodInfo method = typeof (T).GetMethod("Invoke");
					var parameterTypes = method.GetParameters().Select(param => param.ParameterType).ToArray();
					// specify the attribute information
					MethodBuilder pInvokeMethod = typeBuilder.DefinePInvokeMethod(functionName, library, entryPoint,
						MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.PinvokeImpl,
						CallingConventions.Standard, method.ReturnType, parameterTypes, CallingConvention.Winapi,
						CharSet.Ansi);
					// we don't Invoke, just preserve the signature and the name
					pInvokeMethod.SetImplementationFlags(pInvokeMethod.GetMethodImplementationFlags() | MethodImplAttributes.PreserveSig);
					// create the method invoker
					MethodInfo invokerMethod = typeBuilder.CreateType().GetMethod(functionName);
					// add to invokers dictionary
					KnownFunctions.Add(knownFunctionHash, Delegate.CreateDelegate(typeof (T), invokerMethod));
				}
				// The stored delegate was created for typeof(T), so the cast matches for the same
				// T.
				return (T) KnownFunctions[knownFunctionHash];
			}
		}
	}
}
