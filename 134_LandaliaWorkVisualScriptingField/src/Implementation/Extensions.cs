using System;

using Syritia.SignalConnection;

using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Extensions for scripting access.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Gets the connectable signal from an IScriptingSignal object.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The connectable signal object.</returns>
        /// <exception cref="System.ArgumentNullException">signal</exception>
        /// <exception cref="System.ArgumentException">
        /// signal does not implement the IExtendableScriptingObject interface.
        /// </exception>
        [NotNull]
        public static ConnectableSignal GetConnectableSignal([NotNull]this IScriptingSignal signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException(nameof(signal));
            }

            // The wrapped object is cast with "as", so a wrapper around something that is not a
            // ConnectableSignal returns null despite the NotNull annotation.
            if (signal is IExtendableScriptingObject container)
            {
                return container.OriginalObject as ConnectableSignal;
            }

            throw new ArgumentException("signal does not implement the IExtendableScriptingObject interface.");
        }

        /// <summary>
        /// Gets the provider from IScriptingSignalProvider object.
        /// </summary>
        /// <param name="signalProvider">The signal provider.</param>
        /// <returns>The signal provider object.</returns>
        /// <exception cref="System.ArgumentNullException">signalProvider</exception>
        /// <exception cref="System.ArgumentException">
        /// signalProvider does not implement the IExtendableScriptingObject interface
        /// </exception>
        [NotNull]
        public static ISignalProvider GetProvider([NotNull]this IScriptingSignalProvider signalProvider)
        {
            if (signalProvider == null)
            {
                throw new ArgumentNullException(nameof(signalProvider));
            }

            if (signalProvider is IExtendableScriptingObject container)
            {
                // As above, a wrapped object that is not an ISignalProvider yields null.
                return container.OriginalObject as ISignalProvider;
            }

            throw new ArgumentException("signalProvider does not implement the IExtendableScriptingObject interface");
        }

        /// <summary>
        /// Gets the provider from IScriptingSignal object.
        /// </summary>
        /// <param name="signal">The signal.</param>
        /// <returns>The signal provider object.</returns>
        /// <exception cref="System.ArgumentNullException">signal</exception>
        /// <exception cref="System.ArgumentException">
        /// signal does not implement IExtendableScriptingObject interface
        /// or inner signalPRovider does not implement the IExtendableScriptingObject interface
        /// </exception>
        [NotNull]
        public static ISignalProvider GetProvider([NotNull]this IScriptingSignal signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException(nameof(signal));
            }

            // Delegates to the provider overload, which throws if signal.Provider is null or does
            // not wrap its object.
            return signal.Provider.GetProvider();
        }
    }
}
