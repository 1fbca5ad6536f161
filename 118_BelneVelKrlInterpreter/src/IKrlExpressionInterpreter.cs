/*
 * Evaluates KRL expression strings to an object or to a string, and executes commands given as
 * text or as a parsed IKrlCommand. It also builds condition monitors for an expression, with an
 * overload that says whether polling is allowed.
 */
using BelneVel.KrlInterpreter.Processing;

namespace BelneVel.KrlInterpreter
{
	public interface IKrlExpressionInterpreter
	{
		object Evaluate(string expression);

		string EvaluateToString(string expression);

		void Execute(string command);

		void Execute(Krl2.Contracts.IKrlCommand command);

		IConditionMonitor GetConditionMonitor(string expression);

		IConditionMonitor GetConditionMonitor(string expression, bool allowPolling);
	}
}
