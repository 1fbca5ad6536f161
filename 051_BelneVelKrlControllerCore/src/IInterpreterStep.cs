/*
 * One call-stack entry: the file path, function name and line it refers to, whether it has
 * executed, and whether it is an interrupt.
 */
namespace BelneVel.KrlController.Core
{
    public interface IInterpreterStep
    {
        #region Public Properties

        bool IsExecuted { get; }

        string Path { get; }

        string FunctionName { get; }

        int Line { get; }

        bool IsInterrupt { get; }

        #endregion
    }
}
