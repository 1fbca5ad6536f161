using System;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using System.Threading;

namespace BelneVel.CoreUtil.ExtensionMethods
{
    public static class DelegateExtensions
    {
        /// <summary>
        /// Runs the action on a pool thread with the caller's culture and UI culture.
        /// </summary>
        public static IAsyncResult BeginInvokeWithCulture(this Action action, AsyncCallback callback, object state)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            Action withCulture = () =>
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                action();
            };
            return withCulture.BeginInvoke(callback, state);
        }

        /// <summary>
        /// Ends a call started by BeginInvokeWithCulture; rethrows what the action threw.
        /// </summary>
        public static void EndInvokeWithCulture(this Action action, IAsyncResult asyncResult)
        {
            ((Action)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
        }
    }
}
