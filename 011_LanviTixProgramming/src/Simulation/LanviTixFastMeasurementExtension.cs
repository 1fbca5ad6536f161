/*
 * Mirrors a block of simulated boolean signals into the KRL controller's fast-measurement globals.
 * The pulse array follows each signal's current level, and the counter array counts every change
 * that reports true. The calls must come in this order. OnControllerCreated captures the memory
 * manager. OnControllerInitialized looks up the three globals, subscribes to signal and reset-flag
 * changes, and seeds the initial values. OnControllerDisposing unsubscribes. Signal port
 * StartIndex corresponds to KRL element 1, and the two private mappers convert between the two
 * numberings.
 */
using System;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation
{
    internal class LanviTixFastMeasurementExtension : IKrlControllerExtension
    {
        /// <summary>
        /// Source of the simulated inputs; its StartIndex fixes which port maps to KRL element 1.
        /// </summary>
        private readonly IBooleanSignalMap fastMeasurementSignalMap;
        /// <summary>
        /// Set only in OnControllerCreated; while null, initialization and disposing return without
        /// doing anything.
        /// </summary>
        private IMemoryManager memoryManager;
        private IArray fastMeasurementArray;
        private IArray fastMeasurementCounterArray;
        private IMemoryValue fastMeasurementCounterReset;

        public LanviTixFastMeasurementExtension(IBooleanSignalMap fastMeasurementSignalMap)
        {
            this.fastMeasurementSignalMap = fastMeasurementSignalMap ?? throw new ArgumentNullException(nameof(fastMeasurementSignalMap));
        }

        public void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
            // A null creation context leaves memoryManager null, so the extension never subscribes
            // or writes variables.
            memoryManager = creationContext?.MemoryManager;
        }

        public void OnControllerInitialized(IKrlController controller)
        {
            if (memoryManager == null)
                return;

            var scope = memoryManager.GetGlobalScope();
            // Any of the three globals may be absent; a null field makes every later step that
            // needs it skip silently.
            fastMeasurementArray = scope.TryGetValue<IArray>("$MEAS_PULSE", Requesters.System, out var memArray) ? memArray : null;
            fastMeasurementCounterArray = scope.TryGetValue<IArray>("$FAST_MEAS_COUNT", Requesters.System, out var memCounterArray) ? memCounterArray : null;
            fastMeasurementCounterReset = scope.TryGet("$FAST_MEAS_COUNT_RESET", out var memRessetValue) ? memRessetValue : null;

            fastMeasurementSignalMap.SignalValueChanged += OnSignalValueChanged;

            // The reset flag is optional; without it counters can only be zeroed at
            // initialization.
            if (fastMeasurementCounterReset != null)
            {
                fastMeasurementCounterReset.Changed += OnFastMeasurementResetFlagChanged;
            }

            // Zeroes counters, clears the reset flag and copies the current signal levels, so KRL
            // starts consistent with the simulation.
            SetInitialValues();
        }

        public void OnControllerDisposing(IKrlController controller)
        {
            if (memoryManager == null)
                return;

            // Guarded by the same memoryManager check as initialization, so it only unsubscribes
            // what was subscribed.
            fastMeasurementSignalMap.SignalValueChanged -= OnSignalValueChanged;

            if (fastMeasurementCounterReset != null)
            {
                fastMeasurementCounterReset.Changed -= OnFastMeasurementResetFlagChanged;
            }
        }

        public void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        public void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        /// <summary>
        /// Reset handshake: when the program sets the flag true, all counters become 0 and the flag
        /// is written back to false. If that write raises Changed again, the false value makes this
        /// handler do nothing.
        /// </summary>
        private void OnFastMeasurementResetFlagChanged(object sender, EventArgs e)
        {
            var resetValue = fastMeasurementCounterReset.GetValue<bool>(Requesters.System);
            if (resetValue)
            {
                if (fastMeasurementCounterArray != null)
                {
                    // The arrays are addressed 1-based here, so the loop runs from 1 to Length
                    // inclusive.
                    for (var i = 1; i <= fastMeasurementCounterArray.Length; i++)
                    {
                        fastMeasurementCounterArray.SetValue(0, i);
                    }
                }

                fastMeasurementCounterReset.SetValue(false, Requesters.System);
            }
        }

        private void SetInitialValues()
        {
            if (fastMeasurementCounterArray != null)
            {
                for (var i = 1; i <= fastMeasurementCounterArray.Length; i++)
                {
                    fastMeasurementCounterArray.SetValue(0, i);
                }
            }

            if (fastMeasurementCounterReset != null)
            {
                fastMeasurementCounterReset.SetValue(false, Requesters.System);
            }

            if (fastMeasurementArray != null)
            {
                for (var i = 1; i <= fastMeasurementArray.Length; i++)
                {
                    // Example with StartIndex 5: element 1 reads port 5 and element 3 reads port
                    // 7.
                    fastMeasurementArray.SetValue(GetSimValue(GetSimIndexFromKrcIndex(i)), i);
                }
            }
        }

        private void OnSignalValueChanged(object sender, SignalMapSignalValueChangedEventArgs e)
        {
            // Example with StartIndex 5: port 7 gives 7 + 1 - 5 = 3. Ports below StartIndex give
            // indices below 1, which the bounds checks below ignore.
            var krcIndex = GetKrcIndexFromSimInputIndex(e.Port);
            var value = e.SignalValue;
            // Only true values increment the counter; false values just update the pulse array.
            if (value)
            {
                if (fastMeasurementCounterArray != null
                    && krcIndex >= 1 && krcIndex <= fastMeasurementCounterArray.Length)
                {
                    // Read-modify-write of the KRL integer, one increment per true event.
                    fastMeasurementCounterArray.SetValue(fastMeasurementCounterArray.GetValue<int>(krcIndex) + 1, krcIndex);
                }
            }

            if (fastMeasurementArray != null
                && krcIndex >= 1 && krcIndex <= fastMeasurementArray.Length)
            {
                fastMeasurementArray.SetValue(value, krcIndex);
            }
        }

        private int GetKrcIndexFromSimInputIndex(int port)
        {
            // Inverse of GetSimIndexFromKrcIndex; the two round-trip exactly.
            return port + 1 - fastMeasurementSignalMap.StartIndex;
        }

        private int GetSimIndexFromKrcIndex(int krcIndex)
        {
            return krcIndex - 1 + fastMeasurementSignalMap.StartIndex;
        }

        private bool GetSimValue(int index)
        {
            var value = fastMeasurementSignalMap.GetPortValue(index);
            // A port with no value yet counts as false.
            return value != null && (bool)value;
        }
    }
}
