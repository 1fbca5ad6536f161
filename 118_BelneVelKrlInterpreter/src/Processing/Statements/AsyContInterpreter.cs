namespace BelneVel.KrlInterpreter.Processing.Statements
{
    using System;

    using BelneVel.KrlInterpreter.Stacks;

    using BelneVel.Krl2;
    using BelneVel.Krl2.ObjectModel;

    /// ************************************************************************
    /// <summary>
    /// Interpreter for Statement<see cref="IKrlNode"/> <see cref="AsyCont"/>
    /// </summary>
    /// ************************************************************************
    internal class AsyContInterpreter : StatementInterpreter
    {
        #region Public Methods and Operators

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Process the <see cref="AsyCont"/>.
        /// </summary>
        /// <remarks>
        /// The runtime state must be initialized already.
        /// </remarks>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="context">
        /// The interpreter context.
        /// </param>
        /// <returns>
        /// The <see cref="StatementProcessResult"/>
        /// </returns>
        /// ------------------------------------------------------------------------------------------------
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The type check comes first, so a wrong statement type gives ArgumentException, while
            // a matching one always ends in NotImplementedException and this statement never
            // completes.
            var asyCont = step.Statement as AsyCont;
            if (asyCont == null)
            {
                throw new ArgumentException("Statement must be of type AsyCont.");
            }

            // Nothing is evaluated or changed before this throw.
            throw new NotImplementedException("The interpreter for the statement type AsyCont was not implemented yet.");
        }

        #endregion
    }
}
