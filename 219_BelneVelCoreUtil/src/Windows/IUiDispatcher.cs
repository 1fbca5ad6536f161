/*
 * Declares synchronous dispatcher calls, plus a check whether the caller may run directly.
 */
namespace BelneVel.CoreUtil.Windows
{
    using System;

    public interface IUiDispatcher
    {
        bool CheckAccess();

        void Invoke(Action action);

        T Invoke<T>(Func<T> function);

        object Invoke(Delegate method, params object[] args);
    }
}
