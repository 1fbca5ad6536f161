/*
 * Tracks which program is selected in each interpreter type and answers the program-info memory
 * reads for them. The constructor registers a ProgramInfoMemoryValues extension that calls back
 * into the getters here. OnInterpreterSelected and OnInterpreterDeselected add or remove an
 * InterpreterProgramInfo keyed by interpreter type, then notify that extension of state, step mode
 * and call-stack changes. The getters take an interpreter type, resolved from the requester or
 * from $INTERPRETER. When no program is selected for it, they fall back to null, P_FREE, GO or an
 * empty name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Extensions.ProgramInfo.Memory;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo
{
    /// <summary>
    /// Manages the program information and provides and updates related memory values.
    /// </summary>
    internal class ProgramInfoUpdater : IDisposable
    {
        private readonly IMemoryManager memoryManager;
        private readonly ProgramInfoMemoryValues programInfoMemoryValues;
        /// <summary>
        /// Holds at most one program per interpreter type; a type is present only between its
        /// selection and its deselection.
        /// </summary>
        private readonly Dictionary<InterpreterType, InterpreterProgramInfo> currentInterpreters;

        /// <summary>
        /// Set by the first Dispose call; later calls skip disposing the programs.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramInfoUpdater"/> class.
        /// </summary>
        /// <param name="memoryManager">The memory manager to use.</param>
        /// <exception cref="System.ArgumentNullException">memoryManager is null.</exception>
        public ProgramInfoUpdater(IMemoryManager memoryManager)
        {
            this.memoryManager = memoryManager ?? throw new ArgumentNullException("memoryManager");

            // The extension receives this instance so its memory values can call back into the
            // getters below, and it is registered once per updater.
            programInfoMemoryValues = new ProgramInfoMemoryValues(this);
            memoryManager.RegisterExtension(programInfoMemoryValues);

            currentInterpreters = new Dictionary<InterpreterType, InterpreterProgramInfo>();
        }

        /// <summary>
        /// Performs freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the call dependent interpreter type from requester.
        /// </summary>
        /// <param name="requester">The requester.</param>
        /// <returns>
        /// The interpreter type where <paramref name="requester" /> is located.
        /// </returns>
        public InterpreterType GetCallDependentInterpreterType(IRequester requester)
        {
            // A requester running inside an interpreter identifies its own type directly; any
            // other requester falls back to whichever interpreter $INTERPRETER currently names.
            if (requester is IInterpreterRequester interpreterRequester)
                return interpreterRequester.InterpreterType.ToKrlControllerInterpreterType();

            return GetInterpreterTypeFromInterpreterVariable();
        }

        /// <summary>
        /// Gets the interpreter type using the $INTERPRETER variable.
        /// </summary>
        /// <returns>
        /// The interpreter type of the program which currently defines $INTERPRETER.
        /// </returns>
        public InterpreterType GetInterpreterTypeFromInterpreterVariable()
        {
            int currentInterpreterId;
            // A missing or unreadable $INTERPRETER yields Unknown instead of throwing.
            if (!memoryManager.GetGlobalScope().TryGetValue("$INTERPRETER", Requesters.Default, out currentInterpreterId))
                return InterpreterType.Unknown;

            // Ids outside 1 to 9 map to Unknown.
            switch (currentInterpreterId)
            {
                case 1:
                    return InterpreterType.Interpreter;
                case 2:
                    return InterpreterType.Ik;
                case 3:
                    return InterpreterType.Sps;
                case 4:
                    return InterpreterType.Env;
                case 5:
                    return InterpreterType.Neu;
                case 6:
                    return InterpreterType.String;
                case 7:
                    return InterpreterType.Key;
                case 8:
                    return InterpreterType.Tb;
                case 9:
                    return InterpreterType.Ap;
                default:
                    return InterpreterType.Unknown;
            }
        }

        public object GetProIpComponentValue(InterpreterType interpreterType, string name, object defaultValue)
        {
            // Null here makes the calculated $PRO_IP component read as not initialized, so a
            // caller without a default gets a MemoryException.
            if (!currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo program))
                return null;

            return program.GetProIpComponentValue(name, defaultValue);
        }

        public object GetProIpExtValue(InterpreterType interpreterType, int krlIndex,
            IStructure defaultStructureElement)
        {
            // Same null fallback as above, for one element of the extended array given by its
            // 1-based KRL index.
            if (!currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo program))
                return null;

            return program.GetProIpExtValue(krlIndex, defaultStructureElement);
        }

        public object GetProState(InterpreterType interpreterType)
        {
            if (currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo programInfo))
                return ProgramInfoEnumValues.GetStateEnum(programInfo.State);

            // An interpreter type with nothing selected reports P_FREE.
            return ProgramInfoEnumValues.StateFree;
        }

        public object GetProMode(InterpreterType interpreterType)
        {
            if (currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo programInfo))
                return ProgramInfoEnumValues.GetStepModeEnum(programInfo.StepMode);

            // Without a selected program the step mode reads as GO.
            return ProgramInfoEnumValues.StepModeGo;
        }

        public object GetCombinedSubmitProState()
        {
            // Entries of type InterpreterType.Interpreter are excluded; only the other
            // interpreters count toward the combined state.
            IList<InterpreterProgramInfo> programInfos = currentInterpreters.Values
                .Where(i => i.InterpreterType != InterpreterType.Interpreter).ToList();

            if (programInfos.Count == 0)
                return ProgramInfoEnumValues.StateFree;

            // States are checked by priority: Active, Stop, Reset, then End. For example, one
            // program stopped and another active gives P_ACTIVE, and one reset with the rest ready
            // gives P_RESET.
            if (programInfos.Any(s => s.State == InterpreterState.Active))
                return ProgramInfoEnumValues.StateActive;

            if (programInfos.Any(s => s.State == InterpreterState.Stop))
                return ProgramInfoEnumValues.StateStop;

            if (programInfos.Any(s => s.State == InterpreterState.Reset))
                return ProgramInfoEnumValues.StateReset;

            return ProgramInfoEnumValues.StateEnd;
        }

        public object GetProgInfoComponentValue(InterpreterType interpreterType, string componentName,
            object defaultValue)
        {
            // Null when nothing is selected, so the component reads as not initialized.
            if (!currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo program))
                return null;

            return program.GetProgInfoComponentValue(componentName, defaultValue);
        }

        public string GetProName(InterpreterType interpreterType)
        {
            // Returns an empty name, not null, when nothing is selected.
            if (!currentInterpreters.TryGetValue(interpreterType, out InterpreterProgramInfo program))
                return string.Empty;

            return program.SelectedModuleName;
        }

        public void OnInterpreterDeselected(IInterpreter interpreter)
        {
            // Deselecting a type that was never selected does nothing and raises no notifications.
            if (!currentInterpreters.TryGetValue(interpreter.InterpreterType, out InterpreterProgramInfo program))
                return;

            // The program is disposed and removed before notifying, so readers reacting to the
            // notifications already see P_FREE, GO and no program values.
            program.Dispose();
            currentInterpreters.Remove(interpreter.InterpreterType);

            OnStateChanged(interpreter.InterpreterType);
            OnStepModeChanged(interpreter.InterpreterType);
            OnCallStackChanged(interpreter.InterpreterType);
        }

        public void OnInterpreterSelected(IInterpreter interpreter, IKrlInterpreter originalInterpreter)
        {
            var programInfo = new InterpreterProgramInfo(interpreter, originalInterpreter, this);
            // Dictionary.Add throws if this type is still selected, so each selection must come
            // after the deselection of the previous program of that type.
            currentInterpreters.Add(programInfo.InterpreterType, programInfo);

            // The same three notifications as on deselection tell memory readers to pick up the
            // new program's state, step mode and call stack.
            OnStateChanged(interpreter.InterpreterType);
            OnStepModeChanged(interpreter.InterpreterType);
            OnCallStackChanged(interpreter.InterpreterType);
        }

        /// <summary>
        /// These three notifiers only forward to the extension created in the constructor;
        /// selection and deselection above also call them.
        /// </summary>
        public void OnCallStackChanged(InterpreterType interpreterType)
        {
            programInfoMemoryValues.OnCallStackChanged(interpreterType);
        }

        public void OnStateChanged(InterpreterType interpreterType)
        {
            programInfoMemoryValues.OnStateChanged(interpreterType);
        }

        public void OnStepModeChanged(InterpreterType interpreterType)
        {
            programInfoMemoryValues.OnStepModeChanged(interpreterType);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Programs are disposed only on the first call with disposing true, and the dictionary
            // keeps its entries afterwards.
            if (!disposed && disposing)
            {
                foreach (InterpreterProgramInfo program in currentInterpreters.Values)
                    program.Dispose();
            }

            // Set even when disposing is false, so a later Dispose(true) no longer disposes the
            // programs.
            disposed = true;
        }
    }
}
