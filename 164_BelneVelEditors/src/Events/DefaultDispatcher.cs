/*
 * Posts a delegate and its single argument to the current WPF application's dispatcher at normal
 * priority, without waiting.
 */
using System.Windows;
using System.Windows.Threading;

namespace BelneVel.Editors.Events
{
    public class DefaultDispatcher : IDispatcherFacade
    {
        public void BeginInvoke(System.Delegate method, object arg)
        {
            // With no current application the call is dropped and the delegate never runs.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, method, arg);
            }
        }
    }
}
