/*
 * Marks a method as a KRL system call. It carries the function name, the flag for forwarding
 * argument-evaluation exceptions, and a signature provider, which is built either by parsing a KRL
 * declaration or by instantiating a given provider type.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;

	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	[AttributeUsage(AttributeTargets.Method)]
	public class SystemCallAttribute : Attribute, ISignatureInfoProvider
	{

		public SystemCallAttribute(string functionName, string signature)
		{
			this.FunctionName = functionName ?? throw new ArgumentNullException(nameof(functionName));
			this.SignatureInfoProvider = this.GetInfoProviderFromSignature(signature);

		}

		private ISignatureInfoProvider GetInfoProviderFromSignature(string signature)
		{
			// The declaration is wrapped as the body of a data file and parsed with a
			// throw-on-error strategy, so a malformed signature throws here. The first parsed
			// declaration is taken as the external function definition.
			var declarations = (DeclarationList)new Krl2.KrlModel(new Krl2.ErrorHandling.ThrowOnErrorStrategy()).Parse("UNNAMED.dat", "DEFDAT UNNAMED\r\n" + signature + "\r\nENDDAT").DeclarationList;
			var extBase = declarations[0] as ExtBase;
			return new FunctionSignatureInfoProvider(extBase.Function);
		}

		public SystemCallAttribute(string functionName, Type signatureInfoProvider)
		{
			this.FunctionName = functionName ?? throw new ArgumentNullException(nameof(functionName));
			this.SignatureInfoProvider = (ISignatureInfoProvider)Activator.CreateInstance(signatureInfoProvider);
		}

		/// <summary>
		/// Leaves SignatureInfoProvider null.
		/// </summary>
		public SystemCallAttribute(string functionName)
		{
			this.FunctionName = functionName ?? throw new ArgumentNullException(nameof(functionName));
		}

		public string FunctionName { get; }

		public bool ForwardParameterEvaluationExceptions { get; set; }

		public string Signature { get; }

		public ISignatureInfoProvider SignatureInfoProvider { get; }

		public IParameterInfo GetParameterAt(int parameterIndex)
			=> this.SignatureInfoProvider.GetParameterAt(parameterIndex);

	}

}
