using System;

namespace Landalia.MachineConfig.Tools.Evaluator
{
    /// <summary>
    /// An expression could not be evaluated to a number.
    /// </summary>
    public class EvaluatorException : Exception
    {
        public EvaluatorException(string message) : base(message)
        {
        }
    }
}
