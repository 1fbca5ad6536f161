using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// The UI culture of the application. Setting it switches the UI culture of the calling thread and
    /// of new threads and tells every listener, so that localized texts are read again.
    /// </summary>
    public static class CultureSwitch
    {
        private static readonly object sync = new object();
        private static CultureInfo currentCulture;
        private static EventHandler<CultureChangedEventArgs> cultureChanged;

        public static event EventHandler<CultureChangedEventArgs> CultureChanged
        {
            add { lock (sync) { cultureChanged += value; } }
            remove { lock (sync) { cultureChanged -= value; } }
        }

        public static CultureInfo CurrentCulture
        {
            get { return currentCulture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                CultureInfo old = CurrentCulture;
                EventHandler<CultureChangedEventArgs> handlers;
                lock (sync)
                {
                    currentCulture = value;
                    handlers = cultureChanged;
                }

                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                if (!Equals(old, value) && handlers != null)
                {
                    handlers(null, new CultureChangedEventArgs(old, value));
                }
            }
        }

        /// <summary>
        /// Checks at shutdown that every listener has unsubscribed; listeners left are traced as leaks.
        /// </summary>
        /// <param name="throwIfAny">Throw an <see cref="InvalidOperationException"/> instead of only tracing.</param>
        public static void AssertNoMoreCultureChangedListeners(bool throwIfAny)
        {
            Delegate[] left;
            lock (sync)
            {
                left = cultureChanged == null ? new Delegate[0] : cultureChanged.GetInvocationList();
            }

            if (left.Length == 0)
            {
                return;
            }

            string message = "CultureSwitch.CultureChanged still has listeners: " +
                string.Join(", ", left.Select(d => (d.Target == null ? d.Method.DeclaringType.FullName : d.Target.GetType().FullName) + "." + d.Method.Name));
            if (throwIfAny)
            {
                throw new InvalidOperationException(message);
            }
            Trace.TraceWarning(message);
        }
    }
}
