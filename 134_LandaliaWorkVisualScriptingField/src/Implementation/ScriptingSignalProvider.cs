/*
 * Wraps a signal provider from the IO connection tree so scripts can list, look up and group its
 * signals. Lookups walk every signal below the provider recursively and compare full names
 * exactly. Matches are then turned into connectable signals through the signal connection service,
 * which is resolved from the container on first use and reused. Grouping maps the script-facing
 * SignalType onto an IEC type, then either asks the service whether the signals can be grouped or
 * has it group them into one new signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.SignalConnection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.SignalConnection.Common;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingSignalProvider : ScriptingObject, IScriptingSignalProvider
    {
        /// <summary>
        /// Filled lazily by the ConnectionService property.
        /// </summary>
        private ISignalConnectionService connectionService;

        public ScriptingSignalProvider(
            [NotNull] IContainer container,
            [NotNull] ISignalProvider originalObject)
            : base(container, originalObject)
        {
            if (originalObject == null)
            {
                throw new ArgumentNullException(nameof(originalObject));
            }

            // Names are copied once here, so later changes to the underlying provider are not
            // reflected.
            DisplayName = originalObject.DisplayName;
            SystemName = originalObject.SystemName;
        }

        public string DisplayName { get; }
        public string SystemName { get; }

        /// <summary>
        /// This is a lazy iterator; the recursive walk and conversion happen on first enumeration
        /// and again on each new enumeration.
        /// </summary>
        public IEnumerable<IScriptingSignal> GetSignals()
        {
            var signals = ConnectionHelper.RecursivelyGetAllSignals(Provider).ToList();
            var connectableSignals = ConnectionService.GetConnectableSignalsFromOriginalSignals(signals);
            foreach (var connectableSignal in connectableSignals)
            {
                yield return new ScriptingSignal(Container, connectableSignal, this);
            }
        }

        public IScriptingSignal GetSignal(string name)
        {
            // Throws a ScriptException when no signal has exactly this full name; TryGetSignal is
            // the non-throwing variant.
            return GetSignalInternal(name, true);
        }

        public bool ContainsSignal(string name)
        {
            // Checks the raw IO signals only, without converting them to connectable signals.
            return ConnectionHelper.RecursivelyGetAllSignals(Provider).Any(ioSignal => ioSignal.FullName == name);
        }

        public bool TryGetSignal(string name, out IScriptingSignal signal)
        {
            // Returns false with a null signal when nothing matches.
            signal = GetSignalInternal(name, false);
            return signal != null;
        }

        public IScriptingSignal GroupSignals(IScriptingSignal startSignal, SignalType type)
        {
            // The start signal must belong to this provider; otherwise an ArgumentException
            // carries its provider's system name.
            if (!Equals(startSignal.GetProvider(), Provider))
            {
                throw new ArgumentException(startSignal.Provider.SystemName);
            }

            // The group spans GetLength consecutive signals taken from the siblings of the start
            // signal's tree item.
            var length = type.GetLength();
            var ConnectableSignals = new ConnectableSignal[length];
            var startConnectableSignal = startSignal.GetConnectableSignal();
            var originalSignals = Provider.GetIOSignals(startSignal.GetProvider().GetTreeItem(startConnectableSignal.OriginalSignal));

            var connectableSignals = ConnectionService.GetConnectableSignalsFromOriginalSignals(originalSignals);

            // The window starts at the start signal's position among the siblings. If GetLength
            // returns 4 and the start is at index 2, entries 2 to 5 are taken, so the window must
            // fit inside the sibling list.
            var index = originalSignals.IndexOf(startConnectableSignal.OriginalSignal);
            for (int i = 0; i < length; i++)
            {
                // Relies on the connectable list having the same order and count as
                // originalSignals, because the index comes from the latter.
                ConnectableSignals[i] = connectableSignals[index + i];
            }

            return GroupSignalsInternal(ConnectableSignals, type);
        }

        /// <summary>
        /// Signals are grouped in the order the enumerable yields them. Every item must be a
        /// ScriptingSignal, because Cast throws InvalidCastException otherwise.
        /// </summary>
        public IScriptingSignal GroupSignals(IEnumerable<IScriptingSignal> signalsToGroup, SignalType type)
        {
            var iOSignals = signalsToGroup.Cast<ScriptingSignal>().Select(x => x.Signal.OriginalSignal).ToArray();
            var connectableSignals = ConnectionService.GetConnectableSignalsFromOriginalSignals(iOSignals);
            return GroupSignalsInternal(connectableSignals, type);
        }

        /// <summary>
        /// Uses the same window selection as GroupSignals, but only asks the service and changes
        /// nothing.
        /// </summary>
        public bool CanGroup(IScriptingSignal startSignal, SignalType type)
        {
            if (!Equals(startSignal.GetProvider(), Provider))
            {
                throw new ArgumentException(startSignal.Provider.SystemName);
            }

            var length = type.GetLength();
            var ConnectableSignals = new ConnectableSignal[length];
            var startConnectableSignal = startSignal.GetConnectableSignal();
            var originalSignals = Provider.GetIOSignals(startSignal.GetProvider().GetTreeItem(startConnectableSignal.OriginalSignal));

            var connectableSignals = ConnectionService.GetConnectableSignalsFromOriginalSignals(originalSignals);

            var index = originalSignals.IndexOf(startConnectableSignal.OriginalSignal);
            for (int i = 0; i < length; i++)
            {
                ConnectableSignals[i] = connectableSignals[index + i];
            }

            return CanGroupSignalsInternal(ConnectableSignals, type);
        }

        public bool CanGroup(IEnumerable<IScriptingSignal> signalsToGroup, SignalType type)
        {
            var iOSignals = signalsToGroup.Cast<ScriptingSignal>().Select(x => x.Signal.OriginalSignal).ToArray();
            var connectableSignals = ConnectionService.GetConnectableSignalsFromOriginalSignals(iOSignals);
            var iecType = SwitchIecTypes(type);
            // Maps the type and asks the service directly, the same way CanGroupSignalsInternal
            // does.
            return ConnectionService.CanGroupSignals(connectableSignals, iecType);
        }

        /// <summary>
        /// Casts the object passed to the constructor.
        /// </summary>
        internal ISignalProvider Provider => (ISignalProvider)OriginalObject;
        private ISignalConnectionService ConnectionService => connectionService ?? (connectionService = Container.Resolve<ISignalConnectionService>());

        /// <summary>
        /// Includes the underlying provider's own ToString output next to both names.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Provider)}: {Provider}, {nameof(DisplayName)}: {DisplayName}, {nameof(SystemName)}: {SystemName}";
        }

        private bool CanGroupSignalsInternal(IEnumerable<ConnectableSignal> connectableSignals, SignalType type)
        {
            var iecType = SwitchIecTypes(type);
            return ConnectionService.CanGroupSignals(connectableSignals, iecType);
        }

        private IScriptingSignal GetSignalInternal(string name, bool throwOnNotFound)
        {
            foreach (var ioSignal in ConnectionHelper.RecursivelyGetAllSignals(Provider))
            {
                if (ioSignal.FullName == name)
                {
                    return new ScriptingSignal(
                        Container,
                        ConnectionService.GetConnectableSignal(ioSignal.FullName, Provider.SystemName),
                        this);
                }
            }

            if (throwOnNotFound)
            {
                throw new ScriptException($"Signal '{name}' not found");
            }

            return null;
        }

        /// <summary>
        /// The grouped result is wrapped as a new signal belonging to this provider.
        /// </summary>
        private IScriptingSignal GroupSignalsInternal(IEnumerable<ConnectableSignal> connectableSignals, SignalType type)
        {
            var iecType = SwitchIecTypes(type);
            var grouped = ConnectionService.GroupSignals(connectableSignals, iecType);
            return new ScriptingSignal(Container, grouped, this);
        }

        /// <summary>
        /// Maps every SignalType member listed here one-to-one; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private IecType SwitchIecTypes(SignalType signalType)
        {
            switch (signalType)
            {
                case SignalType.Sint: return IecType.SINT;
                case SignalType.Usint: return IecType.USINT;
                case SignalType.Byte: return IecType.BYTE;
                case SignalType.Int: return IecType.INT;
                case SignalType.Word: return IecType.WORD;
                case SignalType.Uint: return IecType.UINT;
                case SignalType.Dint: return IecType.DINT;
                case SignalType.Udint: return IecType.UDINT;
                case SignalType.Real: return IecType.REAL;
                case SignalType.Time: return IecType.TIME;
                case SignalType.Date: return IecType.DATE;
                case SignalType.TimeOfDay: return IecType.TOD;
                case SignalType.Dword: return IecType.DWORD;
                case SignalType.Lint: return IecType.LINT;
                case SignalType.Ulint: return IecType.ULINT;
                case SignalType.Lreal: return IecType.LREAL;
                case SignalType.DateAndTime: return IecType.DT;
                case SignalType.Lword: return IecType.LWORD;
                default: throw new ArgumentOutOfRangeException(nameof(signalType), signalType, "IecType error - type not found");
            }
        }
    }
}
