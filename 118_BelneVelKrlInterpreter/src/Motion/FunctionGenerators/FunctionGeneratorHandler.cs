/*
 * Keeps the motion driver's function generators in step with the interpreter's technology
 * variables, in a classical group and a spline group, each used only when its variables exist in
 * the global scope. Changes made to the advance-run variables are recorded into each block's
 * memory snapshot by StoreSnapshotValues. When that block reaches the main run, SetBlock writes
 * them into the main-run variables and sends only the differing parameters to the driver. Direct
 * writes to main-run variables raise events whose handlers send the differences at once. The
 * IsBlockChange flag stops those handlers during resets and block changes, so a change is never
 * reported twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;

namespace BelneVel.KrlInterpreter.Motion.FunctionGenerators
{
    /// <summary>
    /// Provides access to the function generator parameterization at runtime.
    /// </summary>
    internal class FunctionGeneratorHandler : IDisposable
    {
        #region Fields

        /// <summary>
        /// Classical and spline variable groups; every use is guarded by their Exists flag, so a
        /// missing group is skipped rather than failing.
        /// </summary>
        private readonly FunctionGeneratorClassicalVariables classicalVariables;
        private readonly FunctionGeneratorSplineVariables splineVariables;

        private bool disposed;
        /// <summary>
        /// Last block passed to SetBlock; used to ignore repeated calls with the same block.
        /// </summary>
        private IMotionBlock currentBlock;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="FunctionGeneratorHandler"/>.
        /// </summary>
        /// <param name="globalScope">Instance of the global scope of the KHC.</param>
        /// <param name="motionExecution">Instance of a motion execution.</param>
        public FunctionGeneratorHandler(IMemoryScope globalScope, IMotionExecution motionExecution)
        {
            // The `as` cast yields null when the motion execution lacks the function generator
            // feature; every method that talks to the driver checks for that null first.
            FunctionGeneratorFeature = motionExecution as IMotionFeatureFunctionGenerator;

            // Event handlers are attached only for groups that exist, and Dispose detaches them
            // under the same checks.
            classicalVariables = FunctionGeneratorClassicalVariables.Create(globalScope);
            if (classicalVariables.Exists)
            {
                classicalVariables.MainRunArray.ValueChanged += OnClassicalTechMainRunArrayChanged;
                classicalVariables.TechSysMainRunVariable.MemoryValue.Changed += OnClassicalTechSysMainRunVariableChanged;
                classicalVariables.TechAngleMainRunVariable.ValueChanged += OnClassicalTechAngleMainRunVariableChanged;
            }

            splineVariables = FunctionGeneratorSplineVariables.Create(globalScope);
            if (splineVariables.Exists)
            {
                splineVariables.MainRunArray.ValueChanged += OnSplineTechMainRunArrayChanged;
            }

            // Brings all variables to their defaults and sends the first full parameter sets to
            // the driver, which fills the CurrentParameterSets caches that later diffs compare
            // against.
            Reset();
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the function generator feature of the motion driver.
        /// </summary>
        public IMotionFeatureFunctionGenerator FunctionGeneratorFeature { get; }

        /// <summary>
        /// Returns <c>true</c> while a block change or a reset is being applied.
        /// </summary>
        public bool IsBlockChange { get; private set; }

        /// <summary>
        /// Sets the function generator values back to the default values.
        /// </summary>
        public void Reset()
        {
            // The flag is raised before the main-run variables are rewritten, because those writes
            // raise change events whose handlers would otherwise send partial updates before the
            // full initialization below.
            try
            {
                IsBlockChange = true;
                if (classicalVariables.Exists)
                {
                    ResetStructure(classicalVariables.AdvanceRunVariables, classicalVariables.DefaultStructure);
                    ResetStructure(classicalVariables.MainRunVariables, classicalVariables.DefaultStructure);

                    classicalVariables.TechSysAdvanceRunVariable.Value = "TTS";
                    // Clearing the tracked changes keeps this reset value out of the next snapshot
                    // recorded by StoreSnapshotValues.
                    classicalVariables.TechSysAdvanceRunVariable.ResetChanges();

                    classicalVariables.TechSysMainRunVariable.Value = "TTS";
                    ResetStructure(classicalVariables.TechAngleAdvanceRunVariable, classicalVariables.TechAngleDefaultStructure);
                    ResetStructure(classicalVariables.TechAngleMainRunVariable, classicalVariables.TechAngleDefaultStructure);
                }

                if (splineVariables.Exists)
                {
                    ResetStructure(splineVariables.AdvanceRunVariables, splineVariables.DefaultStructure);
                    ResetStructure(splineVariables.MainRunVariables, splineVariables.DefaultStructure);
                }
            }
            finally
            {
                // The finally block lowers the flag even if a reset step throws, so later direct
                // changes are still reported.
                IsBlockChange = false;
            }

            // Runs after the flag is lowered and sends complete parameter sets built from the
            // freshly reset main-run values.
            InitializeFunctionGenerator();
        }

        /// <summary>
        /// Changes the function generators based on the <see cref="IMotionBlock"/>.
        /// </summary>
        /// <param name="motionBlock">The motion block.</param>
        public void SetBlock(IMotionBlock motionBlock)
        {
            // A repeated block is ignored, so its snapshot changes are never applied twice;
            // passing null stores null and sends nothing.
            if (Equals(currentBlock, motionBlock))
            {
                return;
            }
            // The block becomes current even when it has no snapshot, so a later call with the
            // same block is still skipped.
            currentBlock = motionBlock;

            var currentSnapshot = currentBlock?.MemorySnapshot;
            if (currentSnapshot != null)
            {
                try
                {
                    IsBlockChange = true;

                    // Snapshot changes are written first, then SendBlockChangesToMotion diffs the
                    // rebuilt sets against the cache; both run with the flag raised so the event
                    // handlers stay silent.
                    ReflectChangesToMainRunVariable(currentSnapshot);
                    SendBlockChangesToMotion();
                }
                finally
                {
                    IsBlockChange = false;
                }
            }
        }

        /// <summary>
        /// Saves the function generators values into memory shanpshot.
        /// </summary>
        /// <param name="snapshot">The shanpshot.</param>
        public void StoreSnapshotValues(IMemorySnapshot snapshot)
        {
            // Runs in the advance run: tracked changes are copied into the snapshot under fixed
            // keys that ReflectChangesToMainRunVariable reads back, then cleared so the next
            // snapshot holds only later changes.
            if (classicalVariables.Exists)
            {
                snapshot.Values.Add("TechChanges", CreateTechChangesList(classicalVariables.AdvanceRunVariables));
                snapshot.Values.Add("TechSysChanges", CreateTechChangesList(classicalVariables.TechSysAdvanceRunVariable));
                // TechAngle is wrapped in a one-element array so its changes carry array index 0,
                // matching the one-element array used when writing them back.
                snapshot.Values.Add("TechAngleChanges", CreateTechChangesList(new[] { classicalVariables.TechAngleAdvanceRunVariable }));

                foreach (var structure in classicalVariables.AdvanceRunVariables)
                {
                    structure.ResetChanges();
                }
                classicalVariables.TechSysAdvanceRunVariable.ResetChanges();
                classicalVariables.TechAngleAdvanceRunVariable.ResetChanges();
            }

            if (splineVariables.Exists)
            {
                snapshot.Values.Add("SplineTechChanges", CreateTechChangesList(splineVariables.AdvanceRunVariables));
                foreach (var structure in splineVariables.AdvanceRunVariables)
                {
                    structure.ResetChanges();
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes this instance of the <see cref="FunctionGeneratorHandler"/>.
        /// </summary>
        /// <param name="disposing">Specifies, whether this method was called from the <see cref="Dispose()"/> or the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes a second call do nothing; only an explicit Dispose(true)
            // detaches the handlers.
            if (!disposed)
            {
                if (disposing)
                {                    
                    if (classicalVariables.Exists)
                    {
                        classicalVariables.MainRunArray.ValueChanged -= OnClassicalTechMainRunArrayChanged;
                        classicalVariables.TechSysMainRunVariable.MemoryValue.Changed -= OnClassicalTechSysMainRunVariableChanged;
                        // The advance-run TechSys variable is disposed here while the other
                        // variables are only unsubscribed.
                        classicalVariables.TechSysAdvanceRunVariable.Dispose();
                        classicalVariables.TechAngleMainRunVariable.ValueChanged -= OnClassicalTechAngleMainRunVariableChanged;
                    }

                    if (splineVariables.Exists)
                    {
                        splineVariables.MainRunArray.ValueChanged -= OnSplineTechMainRunArrayChanged;
                    }
                }
            }

            disposed = true;
        }

        private static void ResetStructure(IEnumerable<IStructure> items, IStructure defaultStructure)
        {
            foreach (var item in items)
            {
                ResetStructure(item, defaultStructure);
            }
        }

        /// <summary>
        /// Each default component is copied by key, then tracking is cleared so the defaults are
        /// not recorded as user changes.
        /// </summary>
        private static void ResetStructure(IStructure current, IStructure defaultStructure)
        {
            foreach (var component in defaultStructure)
            {
                current.SetValue(component.Key, component.Value);
            }

            (current as ITrackableStructure)?.ResetChanges();
        }

        /// <summary>
        /// Enum changes carry no index or name; each entry holds only the new value, kept in order.
        /// </summary>
        private static IList<TechChange> CreateTechChangesList(TrackedWrappedEnumValue trackedEnumValue)
        {
            return trackedEnumValue
                .Changes
                .Select(change => new TechChange(0, string.Empty, change))
                .ToList();
        }

        /// <summary>
        /// The index counts the position of each structure in items, so a change to the third
        /// structure gets ArrayIndex 2 and is written back into MainRunVariables[2].
        /// </summary>
        private static IList<TechChange> CreateTechChangesList(IEnumerable<ITrackableStructure> items)
        {
            var changeTechList = new List<TechChange>();
            var index = 0;
            foreach (var structure in items)
            {
                foreach (var change in structure.Changes)
                {
                    // ICloneable values are stored through Clone(); other values are stored as
                    // they are.
                    var newValue = change.NewValue is ICloneable cloneable ? cloneable.Clone() : change.NewValue;
                    changeTechList.Add(new TechChange(index, change.FullName, newValue));
                }
                index++;
            }

            return changeTechList;
        }

        private static void WriteChanges(IReadOnlyList<IStructure> items, IEnumerable<TechChange> techChanges)
        {
            foreach (var change in techChanges)
            {
                // FullName is the dotted component path recorded from the advance-run structure
                // and is applied to the main-run structure at the same position.
                items[change.ArrayIndex].SetValue(change.FullName, change.Value);
            }
        }

        private static void WriteChanges(WrappedEnumValue item, IList<TechChange> techChanges)
        {
            // Changes are applied in recorded order, so the last one decides the value; for
            // example changes to "A" and then "B" leave "B".
            foreach (var change in techChanges)
            {
                item.Value = (string)change.Value;
            }
        }

        private void InitializeFunctionGenerator()
        {
            // Without a driver feature the caches stay empty; every other path that would read
            // them also returns early on the same null check.
            if (FunctionGeneratorFeature == null)
            {
                return;
            }

            var parameterSets = new List<IFunctionGeneratorParameterSet>(12);
            if (classicalVariables.Exists)
            {
                var classicalParameterSets = GetClassicalTechParameterSets();
                parameterSets.AddRange(classicalParameterSets);

                // The caches are rebuilt from the same lists that are sent, so later diffs compare
                // against exactly what the driver received.
                classicalVariables.CurrentParameterSets.Clear();
                classicalVariables.CurrentParameterSets.AddRange(classicalParameterSets);
            }

            if (splineVariables.Exists)
            {
                var splineParameterSets = GetSplineTechParameterSets();
                parameterSets.AddRange(splineParameterSets);

                splineVariables.CurrentParameterSets.Clear();
                splineVariables.CurrentParameterSets.AddRange(splineParameterSets);
            }

            FunctionGeneratorFeature.InitializeFunctionGenerators(parameterSets);
        }

        /// <summary>
        /// The list holds one set per main-run structure, followed by TechSys and then TechAngle;
        /// the direct-change handlers use positions 6 and 7 for these last two, which matches six
        /// per-structure sets.
        /// </summary>
        private IList<IFunctionGeneratorParameterSet> GetClassicalTechParameterSets()
        {
            if (!classicalVariables.Exists)
                return Array.Empty<IFunctionGeneratorParameterSet>();

            var parameterSets = new List<IFunctionGeneratorParameterSet>(8);
            parameterSets.AddRange(classicalVariables.MainRunVariables.Select((tech, index) =>
                FunctionGeneratorParameterSetHelper.Create(tech, index, FunctionGeneratorParameterSetType.Classical)));

            parameterSets.Add(FunctionGeneratorParameterSetHelper.CreateTechSys(classicalVariables.TechSysMainRunVariable.Value));
            parameterSets.Add(FunctionGeneratorParameterSetHelper.CreateTechAngle(classicalVariables.TechAngleMainRunVariable));
            return parameterSets;
        }

        private IList<IFunctionGeneratorParameterSet> GetSplineTechParameterSets()
        {
            if (!splineVariables.Exists)
                return Array.Empty<IFunctionGeneratorParameterSet>();

            var parameterSets = new List<IFunctionGeneratorParameterSet>(6);
            parameterSets.AddRange(splineVariables.MainRunVariables.Select((tech, index) =>
                FunctionGeneratorParameterSetHelper.Create(tech, index, FunctionGeneratorParameterSetType.Spline)));

            return parameterSets;
        }

        /// <summary>
        /// Index by index, each freshly built set is diffed against the cached one; only sets with
        /// at least one changed parameter are sent with reason BlockChange, and only those cache
        /// entries are replaced.
        /// </summary>
        private void SendBlockChangesToMotion()
        {
            if (FunctionGeneratorFeature == null)
            {
                return;
            }

            if (classicalVariables.Exists)
            {
                var parameterSets = GetClassicalTechParameterSets();

                // update specific tech
                for (var index = 0; index < classicalVariables.CurrentParameterSets.Count; index++)
                {
                    var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(classicalVariables.CurrentParameterSets[index], parameterSets[index]);
                    if (changedParameterSets.Parameters.Count > 0)
                    {
                        classicalVariables.CurrentParameterSets[index] = parameterSets[index];
                        FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.BlockChange, changedParameterSets);
                    }
                }
            }

            if (splineVariables.Exists)
            {
                var parameterSets = GetSplineTechParameterSets();
                // Relies on the rebuilt spline list having at least as many entries as the cache,
                // which holds as long as MainRunVariables keeps its length.
                for (var index = 0; index < splineVariables.CurrentParameterSets.Count; index++)
                {
                    var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(splineVariables.CurrentParameterSets[index], parameterSets[index]);
                    if (changedParameterSets.Parameters.Count > 0)
                    {
                        splineVariables.CurrentParameterSets[index] = parameterSets[index];
                        FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.BlockChange, changedParameterSets);
                    }
                }
            }
        }

        /// <summary>
        /// Each stored change list is read back by the key StoreSnapshotValues used; a missing key
        /// just means that group had nothing to apply.
        /// </summary>
        private void ReflectChangesToMainRunVariable(IMemorySnapshot snapshot)
        {
            if (classicalVariables.Exists)
            {
                if (snapshot.Values.TryGetValue("TechChanges", out var list))
                {
                    WriteChanges(classicalVariables.MainRunVariables, (IList<TechChange>)list);
                }

                if (snapshot.Values.TryGetValue("TechSysChanges", out var item))
                {
                    WriteChanges(classicalVariables.TechSysMainRunVariable, (IList<TechChange>)item);
                }

                if (snapshot.Values.TryGetValue("TechAngleChanges", out var tech))
                {

                    WriteChanges(new[] { classicalVariables.TechAngleMainRunVariable }, (IList<TechChange>)tech);
                }
            }

            if (splineVariables.Exists && snapshot.Values.TryGetValue("SplineTechChanges", out var changes))
            {
                var changeList = (IList<TechChange>)changes;
                WriteChanges(splineVariables.MainRunVariables, changeList);
            }
        }

        private void OnSplineTechMainRunArrayChanged(object sender, ArrayChangedEventArgs e)
        {
            if (IsBlockChange || FunctionGeneratorFeature == null)
            {
                return;
            }

            foreach (var changeInfo in e.Changes)
            {
                // Array change indices are taken as 1-based and mapped to the 0-based list and
                // cache position, so element 1 goes to index 0.
                var index = changeInfo.Indices.First() - 1;
                var parameterSet = FunctionGeneratorParameterSetHelper.Create(splineVariables.MainRunVariables[index], index, FunctionGeneratorParameterSetType.Spline);
                // Only the changed element is rebuilt and diffed, and the driver receives only the
                // differing parameters with reason DirectChange.
                var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(splineVariables.CurrentParameterSets[index], parameterSet);
                if (changedParameterSets.Parameters.Count > 0)
                {
                    splineVariables.CurrentParameterSets[index] = parameterSet;
                    FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.DirectChange, changedParameterSets);
                }
            }
        }

        private void OnClassicalTechMainRunArrayChanged(object sender, ArrayChangedEventArgs e)
        {
            if (IsBlockChange || FunctionGeneratorFeature == null)
            {
                return;
            }

            foreach (var changeInfo in e.Changes)
            {
                // Same 1-based to 0-based mapping as the spline handler; element 3 becomes index
                // 2.
                var index = changeInfo.Indices.First() - 1;
                var parameterSet = FunctionGeneratorParameterSetHelper.Create(classicalVariables.MainRunVariables[index], index, FunctionGeneratorParameterSetType.Classical);
                var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(classicalVariables.CurrentParameterSets[index], parameterSet);
                if (changedParameterSets.Parameters.Count > 0)
                {
                    classicalVariables.CurrentParameterSets[index] = parameterSet;
                    FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.DirectChange, changedParameterSets);
                }
            }
        }

        private void OnClassicalTechSysMainRunVariableChanged(object sender, EventArgs e)
        {
            if (IsBlockChange || FunctionGeneratorFeature == null)
            {
                return;
            }

            var parameterSet = FunctionGeneratorParameterSetHelper.CreateTechSys(classicalVariables.TechSysMainRunVariable.Value);
            // Position 6 holds the TechSys set, appended after the per-structure sets by
            // GetClassicalTechParameterSets.
            var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(classicalVariables.CurrentParameterSets[6], parameterSet);
            if (changedParameterSets.Parameters.Count > 0)
            {
                classicalVariables.CurrentParameterSets[6] = parameterSet;
                FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.DirectChange, changedParameterSets);
            }
        }

        private void OnClassicalTechAngleMainRunVariableChanged(object sender, EventArgs e)
        {
            if (IsBlockChange || FunctionGeneratorFeature == null)
            {
                return;
            }

            var parameterSet = FunctionGeneratorParameterSetHelper.CreateTechAngle(classicalVariables.TechAngleMainRunVariable);
            // Position 7 holds the TechAngle set, appended right after TechSys.
            var changedParameterSets = FunctionGeneratorParameterSetHelper.GetChangedParameters(classicalVariables.CurrentParameterSets[7], parameterSet);
            if (changedParameterSets.Parameters.Count > 0)
            {
                classicalVariables.CurrentParameterSets[7] = parameterSet;
                FunctionGeneratorFeature.UpdateFunctionGenerators(FunctionGeneratorUpdateReason.DirectChange, changedParameterSets);
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// One recorded change: which structure in a list it belongs to, the dotted component path,
        /// and the value to write.
        /// </summary>
        private class TechChange
        {
            public TechChange(int arrayIndex, string fullName, object value)
            {
                ArrayIndex = arrayIndex;
                FullName = fullName;
                Value = value;
            }

            public int ArrayIndex { get; }
            public string FullName { get; }
            public object Value { get; }

            public override string ToString()
            {
                return string.Format("ArrayIndex: {0}, FullName: {1}, Value: {2}", ArrayIndex, FullName, Value);
            }
        }

        #endregion
    }
}
