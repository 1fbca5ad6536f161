/*
 * Abstract base for refactorings over a context type T that keeps the refactoring manager and a
 * context given at construction. Subclasses supply the checks and the Execute overloads that take
 * parameters, and the shortcuts here forward to them.
 */
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;

namespace BelneVel.Editors.Krl.Refactoring
{
    public abstract class RefactoringAction<T> : IRefactoring<T> where T : IRefactoringContext
    {
        protected RefactoringAction(IRefactoringManager refactoringManager, IRefactoringContext context)
        {
            this.RefactoringManager = refactoringManager;
            this.Context = context;
        }

        public abstract bool CanExecute(T context);
        public abstract bool CanExecute(T context, IRefactoringParameters parameters);

        public virtual void Execute(T context)
        {
            // Runs with a fresh default RefactoringParameters.
            Execute(context, new RefactoringParameters());
        }

        public abstract void Execute(T context, IRefactoringParameters parameters);

        /// <summary>
        /// Runs the action on the context given at construction.
        /// </summary>
        public virtual void Execute(IRefactoringParameters parameters)
        {
            // Throws InvalidCastException if the constructor was given a context that is not a T.
            Execute((T)Context, parameters);
        }

        public IRefactoringContext Context { get; private set; }

        public IRefactoringManager RefactoringManager { get; protected set; }

        public abstract void Execute();
    }
}
