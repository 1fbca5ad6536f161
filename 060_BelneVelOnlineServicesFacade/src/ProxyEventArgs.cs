/*
 * Wraps a reference-type proxy for online facade events. The constructor rejects null with
 * ArgumentNullException, so Proxy, which has no setter, is never null.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Event argument class for online facade proxy event
    /// </summary>
    public class ProxyEventArgs<T> : EventArgs
        where T : class
    {
        public ProxyEventArgs([NotNull] T proxy)
        {
            // [NotNull] is only a static-analysis hint; this check enforces it at runtime.
            if (proxy == null)
            {
                throw new ArgumentNullException(nameof(proxy));
            }

            this.Proxy = proxy;
        }

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        /// <value>
        /// The proxy.
        /// </value>
        public T Proxy { get; }
    }
}
