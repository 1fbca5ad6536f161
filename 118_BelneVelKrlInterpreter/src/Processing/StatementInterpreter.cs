/*
 * Base class for statement interpreters. Each subclass implements Process for one step in an
 * interpreter context and can override InitializeStep, which by default leaves the step as it is.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.Statements;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;
	using BelneVel.KrlInterpreter.Stacks;

	internal abstract class StatementInterpreter : IStatementInterpreter
	{
		protected StatementInterpreter()
		{
		}

		public abstract StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context);

		public virtual void InitializeStep(IMutableInterpreterStep step)
		{
			// default: do nothing
		}

	}

}
