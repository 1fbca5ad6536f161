/*
 * Presents one fieldbus device from the IO connection tree as a signal provider whose signals can
 * be filtered by direction or picked by position. It keeps the tree item and its display name. The
 * signals come from GetSignalsInternal, and on each call they are wrapped with a fresh
 * ScriptingFieldbusProvider around the same underlying provider.
 */
using System;
using System.Collections.Generic;
using Syritia.SignalConnection;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal partial class ScriptingFieldbusDevice : ScriptingSignalProvider, IScriptingFieldbusDevice
    {
        private readonly ITreeItem item;
        private ISignalConnectionService connectionService;

        internal ScriptingFieldbusDevice(
            ITreeItem device,
            [NotNull] IContainer container,
            [NotNull] ISignalProvider originalObject)
            : base(container, originalObject)
        {

            if (originalObject == null)
            {
                throw new ArgumentNullException(nameof(originalObject));
            }

            FieldBusProvider = originalObject;
            // The name is captured once from the tree item at construction, so later renames are
            // not seen; a null device fails here.
            Name = device.DisplayName;
            item = device;
        }

        /// <summary>
        /// This is a lazy iterator that reads nothing until enumeration and rereads the signals on
        /// each enumeration. InputOutput signals appear in neither this method nor GetInputSignals.
        /// </summary>
        public IEnumerable<IScriptingSignal> GetOutputSignals()
        {
            var sigProvider = new ScriptingFieldbusProvider(Container, Provider);
            foreach (var signal in GetSignalsInternal())
            {
                if (signal.IOType == IOType.Output)
                {
                    yield return new ScriptingSignal(Container, signal, sigProvider);
                }
            }
        }

        public string Name { get; }

        public IEnumerable<IScriptingSignal> GetInputSignals()
        {
            var sigProvider = new ScriptingFieldbusProvider(Container, Provider);
            foreach (var signal in GetSignalsInternal())
            {
                if (signal.IOType == IOType.Input)
                {
                    yield return new ScriptingSignal(Container, signal, sigProvider);
                }
            }
        }

        /// <summary>
        /// Returns the signal at the zero-based position number in GetSignalsInternal order, so 2
        /// gives the third signal; a negative or too large number gives null.
        /// </summary>
        public IScriptingSignal GetSignalByNumber(int number)
        {
            var sigProvider = new ScriptingFieldbusProvider(Container, Provider);
            var count = 0;
            foreach (var signal in GetSignalsInternal())
            {
                if (count == number)
                {
                    return new ScriptingSignal(Container, signal, sigProvider);
                }

                ++count;
            }

            return null;
        }

        public ISignalProvider FieldBusProvider { get; }

        private ISignalConnectionService ConnectionService => connectionService ?? (connectionService = Container.Resolve<ISignalConnectionService>());
    }
}
