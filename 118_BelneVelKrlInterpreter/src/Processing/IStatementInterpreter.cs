/*
 * Statement interpreters prepare and process interpreter steps. A factory picks one for each
 * statement, by node or by node type, and the per-invocation data can be disposed.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using BelneVel.Krl2.Contracts;
    using BelneVel.KrlInterpreter.Stacks;

    interface IStatementInterpreter
    {
        void InitializeStep(IMutableInterpreterStep step);
        /// <summary>
        /// A PartiallyProcessed result means the step is not finished yet.
        /// </summary>
        StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context);
    }
    interface IStatementInterpreterData : System.IDisposable
    {
        IInterpreterContext Context { get; }
        event System.EventHandler Disposed;
        IMutableInterpreterStep Step { get; }
    }
    interface IStatementInterpreterFactory
    {
        IStatementInterpreter GetStatementInterpreter(IKrlNode statement);
        IStatementInterpreter GetStatementInterpreter(System.Type statementType);
    }
    public enum StatementProcessResult
    {
        CompletelyProcessed,
        PartiallyProcessed
    }
}
