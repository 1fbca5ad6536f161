/*
 * Runs a delegate on the WPF application's dispatcher when an Application exists, and otherwise
 * calls it directly through DynamicInvoke. BeginInvoke queues without waiting; Invoke blocks until
 * the delegate has run.
 */
using System;
using System.Windows;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public static class DispatcherInvoker
    {
        public static void BeginInvoke(Delegate method, params object[] args)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(method, args);
            }
            else
            {
                // Without an application this runs synchronously, so BeginInvoke also waits, and
                // exceptions arrive wrapped in TargetInvocationException.
                method.DynamicInvoke(args);
            }
        }

        public static void Invoke(Delegate method, params object[] args)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(method, args);
            }
            else
            {
                method.DynamicInvoke(args);
            }
        }
    }
}
