/*
 * Wraps one connectable signal for scripts, keeping its system and display names, an IO direction
 * string and the provider it was obtained from. Connecting and checking connectability both look
 * up the other signal through the signal connection service, using that signal's full name and its
 * provider's system name. They then pass single-element source and destination arrays to the
 * service.
 */
using System;
using Syritia.SignalConnection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    public class ScriptingSignal : ScriptingObject, IScriptingSignal
    {
        private ISignalConnectionService connectionService;

        internal ScriptingSignal(
            [NotNull] IContainer container,
            [NotNull] ConnectableSignal signal,
            [NotNull] ScriptingSignalProvider provider)
            : base(container, signal)
        {
            if (signal == null)
            {
                throw new ArgumentNullException(nameof(signal));
            }

            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            // SignalProvider holds the underlying provider behind the wrapper, kept alongside the
            // wrapper itself.
            Provider = provider;
            SignalProvider = provider.Provider;
            // Names are copied at construction, so FullName holds the system name and Name the
            // display name as they were then.
            FullName = signal.SystemName;
            Name = signal.DisplayName;
            ScriptingIoType = GetSignalIoType(signal);
        }

        public string FullName { get; }
        public string Name { get; }
        public string ScriptingIoType { get; }
        public IScriptingSignalProvider Provider { get; }

        public void Connect(IScriptingSignal otherSignal)
        {
            var sourceSignals = new[] { Signal };
            var destinationSignals = new[] { ConnectionService.GetConnectableSignal(otherSignal.FullName, otherSignal.Provider.SystemName) };
            var errors = new System.Collections.Specialized.StringCollection();
            // The field read here is filled by the ConnectionService getter two lines up. Reading
            // it before that getter has run would give null.
            if (!connectionService.ConnectSignals(sourceSignals, destinationSignals, errors))
            {
                // Only the first error reported by the service is passed on.
                throw new ScriptException(errors[0]);
            }
        }

        public bool CanConnect(IScriptingSignal otherSignal)
        {
            return CanConnectInternal(otherSignal, false);
        }

        internal ConnectableSignal ConnectableSignal => (ConnectableSignal)OriginalObject;
        internal ISignalConnectionService ConnectionService => connectionService ?? (connectionService = Container.Resolve<ISignalConnectionService>());
        internal ConnectableSignal Signal => (ConnectableSignal)OriginalObject;
        internal ISignalProvider SignalProvider { get; }

        /// <summary>
        /// With throwOnFalse false it just returns the result. When true it throws a
        /// ScriptException naming both signals and the first error, or "Unknown reason" when the
        /// service gave none.
        /// </summary>
        private bool CanConnectInternal(IScriptingSignal otherSignal, bool throwOnFalse)
        {
            var sourceSignals = new[] { Signal };
            var destinationSignals = new[] { ConnectionService.GetConnectableSignal(otherSignal.FullName, otherSignal.Provider.SystemName) };
            var errors = new System.Collections.Specialized.StringCollection();
            if (connectionService.CanConnectSignals(sourceSignals, destinationSignals, errors))
                return true;
            if (throwOnFalse)
            {
                var reason = errors.Count > 0 ? errors[0] : "Unknown reason";
                throw new ScriptException($"Can't connect because signal {Signal.OriginalSignal.Name} is not connectable to {otherSignal.Name}. Reason: {reason}");
            }
            return false;
        }

        private string GetSignalIoType(ConnectableSignal signal)
        {
            // InputOutput maps to "InOut", and Unknown or any unlisted value maps to "Unknown".
            switch (signal.IOType)
            {
                case IOType.InputOutput:
                    return "InOut";
                case IOType.Input:
                    return "Input";
                case IOType.Output:
                    return "Output";
                case IOType.Unknown:
                    return "Unknown";
                default:
                    return "Unknown";
            }
        }
    }
}
