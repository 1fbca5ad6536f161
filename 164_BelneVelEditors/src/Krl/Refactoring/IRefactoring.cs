/*
 * A refactoring over a context type: CanExecute checks a context with or without extra parameters,
 * and Execute has overloads taking a context, parameters, both or neither.
 */
using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.Editors.Krl.Refactoring
{
    public interface IRefactoring<T> where T : IRefactoringContext
    {
        bool CanExecute(T context);

        bool CanExecute(T context, IRefactoringParameters parameters);

        void Execute(T context, IRefactoringParameters parameters);

        void Execute(T context);

        void Execute();

        void Execute(IRefactoringParameters parameters);
    }
}
