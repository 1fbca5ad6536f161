using System.Collections.Generic;

namespace Landalia.MachineConfig.Tools.Evaluator
{
    /// <summary>
    /// A compiled, so that is runs very fast, Expression that can be evaluated with some given variables and parameters.
    /// </summary>
    public interface IDynamicCompiledExpression
    {
        /// <summary>
        /// Evaluate the compiled expression.
        /// </summary>
        /// <param name="variables">The optional argument names and their values e.g. "x" = 5.0</param>
        /// <param name="parameters">The optional parameters that have a collection with parameter names and their values e.g. "a.Array" = [5.0, 25.2]</param>
        /// <returns>The evaluation result as double</returns>
        double Evaluate(
            IDictionary<string, double> variables,
            IDictionary<string, Dictionary<string, double>> parameters);
    }
}
