/*
 * Records edits to a KRL call and applies them later in Configure. The edits are a function name
 * and a queue of parameter edits, which run against the template's argument list in the order they
 * were requested. The builder starts from a parsed string, a given call template or an empty
 * template. Each fluent method returns the same builder.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
	internal class CallBuilder : BuilderBase<IKrlCall, Call>, IUninitializedCallBuilder, ICallBuilder
	{
		public ICallBuilder WithFunctionName(string functionName)
		{
			name.Value = functionName;
			return this;
		}

		public ICallBuilder AddParameter(string parameter)
		{
			// The parameter text is parsed now, so a malformed expression fails at this call
			// rather than when Configure runs.
			IKrlExpression expression = Statements.FromString<IKrlExpression>(parameter);
			parameters.Add(x => x.Add(expression));
			return this;
		}

		public ICallBuilder RemoveParameter(int parameterIndex)
		{
			// Index-based edits act on the list as earlier queued edits left it: with arguments
			// (a, b, c), RemoveParameter(0) followed by ReplaceParameter(0, "x") yields (x, c).
			parameters.Add(x => x.RemoveAt(parameterIndex));
			return this;
		}

		public ICallBuilder ReplaceParameter(int parameterIndex, string parameter)
		{
			IKrlExpression expression = Statements.FromString<IKrlExpression>(parameter);
			parameters.Add(x => ((IList<IKrlExpression>)x)[parameterIndex] = expression);
			return this;
		}

		public ICallBuilder InsertParameter(int parameterIndex, string parameter)
		{
			IKrlExpression expression = Statements.FromString<IKrlExpression>(parameter);
			parameters.Add(x => x.Insert(parameterIndex, expression));
			return this;
		}

		ICallBuilder IUninitializedCallBuilder.FromString(string code)
		{
			if (code == null)
				throw new ArgumentNullException(nameof(code));

			var call = Statements.FromString<IKrlCall>(code);
			SetTemplate(call);

			return this;
		}

		ICallBuilder IUninitializedCallBuilder.FromTemplate(IKrlCall template)
		{
			SetTemplate(template);
			return this;
		}

		ICallBuilder IUninitializedCallBuilder.Empty()
		{
			CreateTemplate();
			return this;
		}

		public override IKrlCall Configure(Call template)
		{
			// The name is applied only if WithFunctionName was called; otherwise the template
			// keeps its own name.
			name.SetValueWhenSpecified(value => SetName(template, value));

			foreach (Action<IKrlCallArguments> setParameter in parameters)
			{
				setParameter(template.Arguments);
			}

			return template;
		}
		/// <summary>
		/// Creates an Id when the call has none; otherwise renames the existing Id in place.
		/// </summary>
		private static void SetName(Call template, string value)
		{
			if (template.Id == null)
			{
				template.Id = new Id(value);
			}
			else
			{
				template.Id.As<Id>().Name = value;
			}
		}

		private readonly BuilderValue<string> name = new BuilderValue<string>();
		private readonly List<Action<IKrlCallArguments>> parameters = new List<Action<IKrlCallArguments>>();
	}
}
