/*
 * Exposes program-pointer and program-info values for one interpreter, read from a snapshot of its
 * call stack. The constructor subscribes to the interpreter's state, step mode and call stack
 * events and to the debug call stack of the underlying KRL interpreter, and Dispose removes those
 * subscriptions. Queries go through a ProIpCache that is built on first use from a fresh snapshot.
 * The cache is dropped when the state, the debug call stack or its motion step changes, so values
 * stay fixed between those events. State and step mode are copied from the interpreter in the
 * event handlers, and changes to the call stack, state and step mode are passed to the
 * ProgramInfoUpdater along with this interpreter's type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlController.Extensions.ProgramInfo.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;
using IInterpreterStep = BelneVel.KrlController.Core.IInterpreterStep;

namespace BelneVel.KrlController.Extensions.ProgramInfo
{
    internal sealed class InterpreterProgramInfo : IDisposable
    {
        /// <summary>
        /// The controller-level interpreter supplies path, state, step mode and the snapshot
        /// source; originalInterpreter is used only for its debug call stack, whose events
        /// invalidate the cache.
        /// </summary>
        private readonly IInterpreter interpreter;
        private readonly ProgramInfoUpdater owner;
        private readonly IKrlInterpreter originalInterpreter;
        private bool disposed;
        /// <summary>
        /// Null means no snapshot has been taken yet or the last one is stale; GetCurrentProIpCache
        /// fills it on demand.
        /// </summary>
        private ProIpCache currentProIpCache;

        public InterpreterProgramInfo(IInterpreter interpreter, IKrlInterpreter originalInterpreter, ProgramInfoUpdater owner)
        {
            this.interpreter = interpreter ?? throw new ArgumentNullException(nameof(interpreter));
            this.originalInterpreter = originalInterpreter ?? throw new ArgumentNullException(nameof(originalInterpreter));
            this.owner = owner;

            this.interpreter.StateChanged += this.OnStateChanged;
            this.interpreter.StepModeChanged += this.OnStepModeChanged;
            this.interpreter.CallStack.Changed += this.OnCallStackChanged;

            // For a path ending in Main.src this gives MAIN and SelectedModule /R1/MAIN; both are
            // get-only and keep the values from construction.
            this.SelectedModuleName = Path.GetFileNameWithoutExtension(interpreter.Path).ToUpperInvariant();
            this.SelectedModule = $"/R1/{this.SelectedModuleName}";
            this.StepMode = interpreter.StepMode;
            this.State = interpreter.State;

            this.originalInterpreter.DebugCallStack.Changed += this.OnDebugCallStackChanged;
            this.originalInterpreter.DebugCallStack.MotionStepChanged += this.OnDebugCallStackMotionStepChanged;

            // Starts without a cache, so the first query snapshots the call stack as it is at that
            // moment, not as it was at construction.
            this.ResetCurrentProIp();
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        public InterpreterType InterpreterType => this.interpreter.InterpreterType;

        public string SelectedModule { get; }

        public string SelectedModuleName { get; }

        public InterpreterState State { get; private set; }

        public StepMode StepMode { get; private set; }

        /// <summary>
        /// Each getter works on the current cache, so repeated reads between invalidating events
        /// see the same snapshot and the same cached objects.
        /// </summary>
        public object GetProIpComponentValue(string name, object defaultValue) =>
            this.GetCurrentProIpCache()?.GetProIpComponentValue(name, defaultValue);

        public object GetProIpExtValue(int krlIndex, IStructure defaultStructureElement) =>
            this.GetCurrentProIpCache()?.GetProIpExtValue(krlIndex, defaultStructureElement);

        public object GetProgInfoComponentValue(string name, object defaultValue) =>
            this.GetCurrentProIpCache()?.GetProgInfoComponentValue(name);

        private void Dispose(bool disposing)
        {
            // Unsubscribing happens at most once; later calls only set the flag again.
            if (!this.disposed && disposing)
            {
                this.interpreter.StateChanged -= this.OnStateChanged;
                this.interpreter.StepModeChanged -= this.OnStepModeChanged;
                this.interpreter.CallStack.Changed -= this.OnCallStackChanged;

                this.originalInterpreter.DebugCallStack.Changed -= this.OnDebugCallStackChanged;
                this.originalInterpreter.DebugCallStack.MotionStepChanged -= this.OnDebugCallStackMotionStepChanged;
            }

            this.disposed = true;
        }

        private ProIpCache GetCurrentProIpCache()
        {
            var cache = this.currentProIpCache;
            if (cache != null)
            {
                return cache;
            }

            // The cast requires the call stack to implement ICallStackSnapshotProvider and throws
            // InvalidCastException otherwise. One snapshot backs NAME, SNR and every SI and ext
            // entry, so all of them describe the same moment.
            cache = new ProIpCache(((ICallStackSnapshotProvider)this.interpreter.CallStack).CreateSnapshot(), this);
            this.currentProIpCache = cache;
            return cache;
        }

        private void OnCallStackChanged(object sender, EventArgs e)
        {
            // Only notifies the owner; the cache is not dropped here but in the debug call stack
            // handlers below.
            this.owner.OnCallStackChanged(this.InterpreterType);
        }

        private void OnDebugCallStackChanged(object sender, DebugCallStackChangedEventArgs e)
        {
            this.ResetCurrentProIp();
        }

        private void OnDebugCallStackMotionStepChanged(object sender, EventArgs e)
        {
            this.ResetCurrentProIp();
        }

        private void OnStateChanged(object sender, InterpreterStateChangedEventArgs e)
        {
            // State is updated before the cache reset and the owner call, so the owner reads the
            // new state through this object and P_STATE reflects it on the next query.
            this.State = this.interpreter.State;
            this.ResetCurrentProIp();
            this.owner.OnStateChanged(this.InterpreterType);
        }

        private void OnStepModeChanged(object sender, StepModeChangedEventArgs e)
        {
            // No cached value depends on step mode, because P_MODE reads StepMode on every call,
            // so the cache is kept.
            this.StepMode = this.interpreter.StepMode;
            this.owner.OnStepModeChanged(this.InterpreterType);
        }

        private void ResetCurrentProIp()
        {
            this.currentProIpCache = null;
        }

        /// <summary>
        /// Holds values derived from one call stack snapshot; name arrays and per-index structures
        /// are built on first request and reused until the owner discards this cache.
        /// </summary>
        private sealed class ProIpCache
        {
            private readonly Dictionary<int, IStructure> cachedCallstacks;
            private readonly Dictionary<int, IStructure> cachedExtCallstacks;
            private readonly ICallStackSnapshot snapshot;
            private readonly InterpreterProgramInfo owner;

            private IArray nameArray;
            private IArray nameMainRunArray;
            private IArray selNameArray;

            public ProIpCache(ICallStackSnapshot snapshot, InterpreterProgramInfo owner)
            {
                this.snapshot = snapshot;
                this.owner = owner;
                this.cachedCallstacks = new Dictionary<int, IStructure>();
                this.cachedExtCallstacks = new Dictionary<int, IStructure>();
            }

            private bool IsExecuted => this.snapshot.CurrentStep.IsExecuted;

            /// <summary>
            /// NAME keeps the extension: a step path ending in Main.src yields /R1/MAIN.SRC, while
            /// SelNameArray yields /R1/MAIN.
            /// </summary>
            private IArray Name => this.nameArray ?? (this.nameArray = KrlArray.FromString(GetCurrentProgramName(this.snapshot.CurrentStep.Path)));

            private IArray SelNameArray => this.selNameArray ?? (this.selNameArray = KrlArray.FromString(GetCurrentProgramNameWithoutExtension(this.snapshot.CurrentStep.Path)));

            /// <summary>
            /// Uses the motion step when the snapshot has one and falls back to NAME otherwise; the
            /// result is cached like the other arrays.
            /// </summary>
            private IArray NameC =>
                this.nameMainRunArray ??
                (this.nameMainRunArray =
                    this.snapshot.MotionStep == null ? this.Name : KrlArray.FromString(GetCurrentProgramName(this.snapshot.MotionStep.Path)));

            private int Snr => this.snapshot.CurrentStep.Line;

            /// <summary>
            /// Same fallback for the line number, but it is not cached and is read from the
            /// snapshot each time.
            /// </summary>
            private int SnrC => this.snapshot.MotionStep == null ? this.Snr : this.snapshot.MotionStep.Line;

            public object GetProIpComponentValue(string name, object defaultValue)
            {
                if (name == null)
                {
                    return null;
                }

                // Names match regardless of case through upper-casing. NAME_C, SNR_C and P_ARRIVED
                // return a value only for the main interpreter and null for any other, and
                // P_ARRIVED is a fixed 0.
                switch (name.ToUpperInvariant())
                {
                    case "NAME":
                        return this.Name;
                    case "SNR":
                        return this.Snr;
                    case "NAME_C":
                        return this.owner.InterpreterType == InterpreterType.MainInterpreter
                            ? this.NameC
                            : (object)null;
                    case "SNR_C":
                        return this.owner.InterpreterType == InterpreterType.MainInterpreter
                            ? this.SnrC
                            : null;
                    case "I_EXECUTED":
                        return this.IsExecuted;
                    case "P_ARRIVED":
                        return this.owner.InterpreterType == InterpreterType.MainInterpreter
                            ? 0
                            : null;
                    default:
                        // Any other name that starts with SI selects a call stack level: SI2 gives
                        // stackNumber 2, which reads Steps[1]. A suffix that is not an integer
                        // makes int.Parse throw FormatException.
                        if (name.StartsWith("SI"))
                        {
                            int stackNumber = int.Parse(name.Substring("SI".Length));
                            return this.GetCallStack(stackNumber, defaultValue);
                        }

                        return null;
                }
            }

            public object GetProIpExtValue(int krlIndex, IStructure defaultStructureElement)
            {
                // krlIndex is one-based: with 3 steps, index 3 reads Steps[2] and index 4 returns
                // null.
                if (this.snapshot.Steps.Count < krlIndex)
                {
                    return null;
                }

                // Ext entries are cached apart from SI entries and keyed by index, so the default
                // structure passed on the first request for an index shapes the result that later
                // calls receive.
                if (!this.cachedExtCallstacks.TryGetValue(krlIndex, out var value))
                {
                    value = this.CreateCallStackExtEntry(this.snapshot.Steps[krlIndex - 1], defaultStructureElement);
                    this.cachedExtCallstacks.Add(krlIndex, value);
                }

                return value;
            }

            public object GetProgInfoComponentValue(string name)
            {
                if (name == null)
                {
                    return null;
                }

                switch (name.ToUpperInvariant())
                {
                    case "SEL_NAME":
                        return this.SelNameArray;
                    case "PRO_IP_NAME":
                        return this.Name;
                    case "P_STATE":
                        return ProgramInfoEnumValues.GetStateEnum(this.owner.State);
                    case "P_MODE":
                        return ProgramInfoEnumValues.GetStepModeEnum(this.owner.StepMode);
                    case "PRO_IP_SNR":
                        return this.Snr;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Upper-cases with the invariant culture and adds the /R1/ prefix, matching the form
            /// used for SelectedModule.
            /// </summary>
            private static string GetCurrentProgramName(string currentStepPath) =>
                $"/R1/{Path.GetFileName(currentStepPath).ToUpperInvariant()}";

            private static string GetCurrentProgramNameWithoutExtension(string currentStepPath) =>
                $"/R1/{Path.GetFileNameWithoutExtension(currentStepPath).ToUpperInvariant()}";

            private IStructure CreateCallStackEntry(IInterpreterStep snapshotStep, object defaultValue)
            {
                // Field names are matched regardless of case. The default structure and these
                // fields go to FixStructure, and the cast throws InvalidCastException when
                // defaultValue is not an IStructure.
                var dict = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase)
                {
                    { "NAME", KrlArray.FromString(GetCurrentProgramName(snapshotStep.Path)) },
                    { "SNR", snapshotStep.Line },
                    { "INT_FLAG", snapshotStep.IsInterrupt }
                };

                return new FixStructure((IStructure)defaultValue, dict);
            }

            private IStructure CreateCallStackExtEntry(IInterpreterStep snapshotStep, object defaultValue)
            {
                var dict = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase)
                {
                    { "MODUL_NAME", KrlArray.FromString(Path.GetFileNameWithoutExtension(snapshotStep.Path).ToUpperInvariant()) },
                    { "UP_NAME", KrlArray.FromString(snapshotStep.FunctionName) },
                    { "SNR", snapshotStep.Line },
                    { "MODUL_HIDDEN", 0 }
                };
                // INTERRUPT_LEVEL is added only for interrupt steps, with the fixed value 1.
                if (snapshotStep.IsInterrupt)
                {
                    dict.Add("INTERRUPT_LEVEL", 1);
                }

                return new FixStructure((IStructure)defaultValue, dict);
            }

            private object GetCallStack(int number, object defaultValue)
            {
                // Uses the same one-based check as the ext lookup, so with 3 steps SI1 to SI3 resolve.
                if (this.snapshot.Steps.Count < number)
                {
                    return null;
                }

                // Entries are cached per level, so reading SI2 twice returns the same structure
                // instance.
                if (!this.cachedCallstacks.TryGetValue(number, out var value))
                {
                    value = this.CreateCallStackEntry(this.snapshot.Steps[number - 1], defaultValue);
                    this.cachedCallstacks.Add(number, value);
                }

                return value;
            }
        }
    }
}
