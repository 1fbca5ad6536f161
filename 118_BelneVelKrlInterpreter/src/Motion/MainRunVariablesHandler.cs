using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Motion
{
    /// <summary>
    ///     Handles the main run variables $RED_VEL, $ACT_TOOL, $ACT_BASE, $IPO_MODE, $TOOL, $BASE, $LOAD
    ///     All this variable changed in motion execution will made by advance run.
    ///     - That means the changings must be transferred from and to them main run.
    ///     Motion blocks can store snapshots of memory values, if a motion block is executed in mainrun
    ///     then they will be set on the
    ///     main run variables (see <see cref="MainRunVariablesHandler" />)
    ///     When executing a motion in Advancerun the changes of this values are directly transferred to the
    ///     $<var>$RED_VEL</var>, $<var>$ACT_TOOL</var>, $<var>$ACT_BASE</var>, $<var>$IPO_MODE</var>,
    ///     $<var>$TOOL</var>, $<var>$BASE</var>, $<var>$LOAD</var> if no motion in main running.
    ///     Else if a motion in MainRun is running (<see cref="CurrentMotionBlock" />) then the
    ///     <see cref="MainRunVariablesHandler" /> is used and
    ///     the values will transferred only back to the
    ///     $<var>$RED_VEL</var>, $<var>$ACT_TOOL</var>, $<var>$ACT_BASE</var>, $<var>$IPO_MODE</var>,
    ///     $<var>$TOOL</var>, $<var>$BASE</var>, $<var>$LOAD</var> if the current motion finished.
    ///     MainRun:
    ///     A change of $RED_VEL (and only this) can have an direct impact onto the main running.
    ///     This impact will occur only at motion block borders. (Mix of AR and MR Version)
    ///     $<var>$RED_VEL</var>, $<var>$ACT_TOOL</var>, $<var>$ACT_BASE</var>, $<var>$IPO_MODE</var>,
    ///     $<var>$TOOL</var>, $<var>$BASE</var>, $<var>$LOAD</var>
    /// </summary>
    [SuppressMessage("ReSharper", "CommentTypo")]
    internal class MainRunVariablesHandler
    {
        /// <summary>
        /// Each name is paired with a variable of the same name plus "_C" that holds the main run
        /// copy.
        /// </summary>
        private static readonly string[] RelevantVariables
            = {"$RED_VEL", "$ACT_TOOL", "$ACT_BASE", "$IPO_MODE", "$TOOL", "$BASE", "$LOAD"};

        /// <summary>
        /// Only these four get a default on reset; $TOOL, $BASE and $LOAD keep their current
        /// values.
        /// </summary>
        private static readonly Dictionary<string, Func<object>> DefaultValues
            = new Dictionary<string, Func<object>>
              {
                  {"$RED_VEL", () => 100},
                  {"$ACT_TOOL", () => -1},
                  {"$ACT_BASE", () => -1},
                  {"$IPO_MODE", () => new EnumValue("BASE")},
              };

        [NotNull]
        private readonly IMemoryScope globalScope;

        [NotNull]
        private readonly Dictionary<string, VariablePair> variables;

        public MainRunVariablesHandler([NotNull] IMemoryScope globalScope)
        {
            this.globalScope = globalScope;
            variables = SearchVariables(globalScope);
            // Defaults are set before mirroring starts so the first copy to the main run variables
            // carries them.
            Reset();
            ActivateLiveMirroring();
        }

        [CanBeNull]
        public IMotionBlock CurrentMotionBlock { get; private set; }

        public bool IsLiveMirroringActive { get; private set; }

        /// <summary>
        /// Called when a motion block is planned; values are cloned where possible so later advance
        /// run changes do not alter the stored snapshot.
        /// </summary>
        public void StoreSnapshotValues([NotNull] IMemorySnapshot snapshot)
        {
            var values = snapshot.Values;

            foreach (var pair in variables.Where(v => v.Value.IsValid))
            {
                var value = pair.Value.AdvanceRunVariable.GetValue(Requesters.System);
                var valueCloned = value is ICloneable clonable ? clonable.Clone() : value;
                values.Add(pair.Key, valueCloned);
            }
        }

        public void Reset()
        {
            // After the global scope is closed its variables can no longer be written.
            if (globalScope.IsClosed)
            {
                return;
            }

            foreach (var variablePair in DefaultValues)
            {
                if (variables.TryGetValue(variablePair.Key, out var names))
                {
                    if (!names.IsValid)
                    {
                        continue;
                    }
                    // The default factory is called twice so both variables get their own instance
                    // instead of one shared object.
                    names.AdvanceRunVariable.SetValue(variablePair.Value(), Requesters.System);
                    names.MainRunVariable.SetValue(variablePair.Value(), Requesters.System);
                }
            }
        }

        /// <summary>
        /// A null block means no motion runs in the main run: mirroring restarts and copies the
        /// current advance run values. A block stops mirroring and applies that block's snapshot
        /// instead.
        /// </summary>
        public void SetBlock([NotNull] IMotionBlock currentBlock)
        {
            if (CurrentMotionBlock == currentBlock)
            {
                return;
            }

            CurrentMotionBlock = currentBlock;
            if (CurrentMotionBlock == null)
            {
                ActivateLiveMirroring();
                return;
            }
            DeactivateLiveMirroring();
            SetSnapshotValues(currentBlock.MemorySnapshot);
        }

        [NotNull]
        private static Dictionary<string, VariablePair> SearchVariables([NotNull] IMemoryScope memoryScope)
        {
            var pairs
                = new Dictionary<string, VariablePair>(RelevantVariables.Length, StringComparer.InvariantCultureIgnoreCase);

            foreach (var relevantVariable in RelevantVariables)
            {
                var pair = SearchPair(memoryScope, relevantVariable);
                if (pair != null)
                {
                    pairs.Add(relevantVariable, pair);
                }
            }

            return pairs;
        }

        [CanBeNull]
        private static VariablePair SearchPair([NotNull] IMemoryScope memoryScope, [NotNull] string advanceRunName)
        {
            // A pair exists only if both variables are declared; otherwise the name is left out of
            // all syncing.
            if (!memoryScope.TryGet(advanceRunName, out var advanceRunVariable))
            {
                return null;
            }

            if (!memoryScope.TryGet(advanceRunName + "_C", out var mainRunVariable))
            {
                return null;
            }
            return new VariablePair(advanceRunVariable, mainRunVariable);
        }

        private void SetSnapshotValues([NotNull] IMemorySnapshot memorySnapshot)
        {
            if (memorySnapshot == null)
            {
                return;
            }

            foreach (var snapshotValue in memorySnapshot.Values)
            {
                if (variables.TryGetValue(snapshotValue.Key, out var variablePair))
                {
                    if (!variablePair.IsValid)
                    {
                        continue;
                    }
                    variablePair.MainRunVariable.SetValue(snapshotValue.Value, Requesters.System);
                }
            }
        }

        private void ActivateLiveMirroring()
        {
            // Guards against subscribing the handler twice, which would double each copy and leave
            // one subscription after deactivation.
            if (IsLiveMirroringActive)
            {
                return;
            }
            IsLiveMirroringActive = true;

            foreach (var pair in variables.Values.Where(p => p.IsValid))
            {
                pair.MainRunVariable.SetValue(pair.AdvanceRunVariable.GetValue(Requesters.System), Requesters.System);
                pair.AdvanceRunVariable.Changed += OnAdvanceRunVariableChanged;
            }
        }

        private void DeactivateLiveMirroring()
        {
            if (!IsLiveMirroringActive)
            {
                return;
            }
            IsLiveMirroringActive = false;

            foreach (var pair in variables.Values.Where(p => p.IsValid))
            {
                pair.AdvanceRunVariable.Changed -= OnAdvanceRunVariableChanged;
            }
        }

        private void OnAdvanceRunVariableChanged([NotNull] object sender, EventArgs e)
        {
            // A variable disposed while still subscribed is skipped instead of being read.
            if (((IMemoryValue) sender).GetState(Requesters.System) == MemoryValueState.Disposed)
            {
                return;
            }
            var advanceRunVariable = (IMemoryValue) sender;
            if (!variables.TryGetValue(advanceRunVariable.Name, out var variablePair) || !variablePair.IsValid)
            {
                return;
            }
            variablePair.MainRunVariable.SetValue(variablePair.AdvanceRunVariable.GetValue(Requesters.System),
                                                  Requesters.System);
        }

        private sealed class VariablePair
        {
            public VariablePair([NotNull] IMemoryValue advanceRunVariable, [NotNull] IMemoryValue mainRunVariable)
            {
                AdvanceRunVariable = advanceRunVariable
                                     ?? throw new ArgumentNullException(nameof(advanceRunVariable));
                MainRunVariable = mainRunVariable
                                  ?? throw new ArgumentNullException(nameof(mainRunVariable));
            }

            [NotNull]
            public IMemoryValue AdvanceRunVariable { get; }

            [NotNull]
            public IMemoryValue MainRunVariable { get; }

            /// <summary>
            /// A pair stays in the dictionary after disposal, so every use checks both sides are
            /// still alive.
            /// </summary>
            [System.Diagnostics.Contracts.Pure]
            public bool IsValid
            {
                get
                {
                    return AdvanceRunVariable.GetState(Requesters.System) != MemoryValueState.Disposed
                           && MainRunVariable.GetState(Requesters.System) != MemoryValueState.Disposed;
                }
            }

            public override string ToString()
            {
                return string.Format("{0}={1}, {2}={3}",
                                     AdvanceRunVariable.Name, AdvanceRunVariable,
                                     MainRunVariable.Name, MainRunVariable);
            }
        }
    }
}
