namespace BelneVel.CoreUtil.Windows
{
    using System;

    /// <summary>
    /// Runs code on the thread of the user interface.
    /// </summary>
    public interface IDispatcher
    {
        bool CheckAccess();

        void Invoke(Action action);

        T Invoke<T>(Func<T> function);

        object Invoke(Delegate method, params object[] args);

        void BeginInvoke(Action action);

        void BeginInvoke(Delegate method, params object[] args);

        void InvokeIfRequired(Action action);
    }
}
