/*
 * Maps statement node types to shared interpreter instances. The static constructor scans its own
 * assembly once for IStatementInterpreter types that carry StatementTypeAttribute. It creates one
 * instance of each and registers it under every statement type its attributes list, and lookups
 * then read that table.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.Statements;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;

	internal class StatementInterpreterFactory : IStatementInterpreterFactory
	{
		private static readonly Dictionary<Type, IStatementInterpreter> Interpreters;

		static StatementInterpreterFactory()
		{
			Interpreters = new Dictionary<Type, IStatementInterpreter>();
			var interpreterType = typeof(IStatementInterpreter);
			// Types without the attribute, including the interface itself, are skipped.
			foreach (var type in typeof(StatementInterpreterFactory).Assembly.GetTypes().Where(x => interpreterType.IsAssignableFrom(x)))
			{
				var options = type.GetCustomAttributes(typeof(StatementTypeAttribute), true);
				if (options.Length == 0)
				{
					continue;
				}

				try
				{
					var interpreter = CreateInstance(type);
					if (interpreter == null)
					{
						continue;
					}

					foreach (var t in options.OfType<StatementTypeAttribute>().SelectMany(a => a.Types))
					{
						// When two interpreters claim the same statement type, the one met later
						// in GetTypes order wins.
						Interpreters[t] = interpreter;
					}
				}
				catch (Exception)
				{
					throw;
				}
			}
		}

		public IStatementInterpreter GetStatementInterpreter(IKrlNode statement)
			=> this.GetStatementInterpreter(statement.GetType());

		/// <summary>
		/// Matches the exact type only, so a subclass of a registered statement type returns null.
		/// </summary>
		public IStatementInterpreter GetStatementInterpreter(Type statementType)
		{
			if (!Interpreters.TryGetValue(statementType, out IStatementInterpreter interpreter))
			{
				return null;
			}

			return interpreter;
		}

		/// <summary>
		/// Requires a public parameterless constructor; a failure here propagates out of the static
		/// constructor.
		/// </summary>
		private static IStatementInterpreter CreateInstance(Type type)
			=> (IStatementInterpreter)Activator.CreateInstance(type);

	}
}
