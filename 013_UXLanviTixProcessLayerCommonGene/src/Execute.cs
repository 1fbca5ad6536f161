using System;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.Common.General
{
    /// <summary>
    /// Caliburn.Micro's <c>Execute</c> as this code was written for it: <see cref="OnUIThreadAsync"/>
    /// takes an action (the Caliburn.Micro version used here takes a task factory). Hands the work
    /// on to <see cref="Caliburn.Micro.Execute"/>.
    /// </summary>
    internal static class Execute
    {
        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void OnUIThread(Action action) => Caliburn.Micro.Execute.OnUIThread(action);

        /// <summary>Runs the action on the UI thread without waiting for it.</summary>
        public static Task OnUIThreadAsync(Action action) => Caliburn.Micro.Execute.OnUIThreadAsync(() =>
        {
            action();
            return Task.CompletedTask;
        });
    }
}
