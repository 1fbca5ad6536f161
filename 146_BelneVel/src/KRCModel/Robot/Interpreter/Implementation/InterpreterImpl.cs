/*
 * Exposes one controller interpreter, chosen by its InterpreterTypes value, as an IInterpreter:
 * program name, mode, state, instruction pointer, caller stack and program info are read from KRL
 * system variables through IKRLVariables, and select, start, stop, reset and cancel go to COM sync
 * services. Each variable's VariableInfo is fetched lazily and cached in usedVariables, so
 * subscribe and unsubscribe always act on the same object. Event accessors attach a private
 * handler to a variable's Changed event when the first subscriber arrives and detach it when the
 * last one leaves. The IP handler merges cached program info into the parsed movement info and
 * raises both the IP and program-info events. From construction on, a per-type bit of a run-failed
 * bit array is mirrored into RunFailed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.KRCModel.Robot.Variables;
using BelneVel.KRLDom;
using CKSyncMisc = global::PrimaryInterOp.Cross3Krc.ICKSyncMisc;
using CKSyncModule = global::PrimaryInterOp.Cross3Krc.ICKSyncModule;
using CKSyncSelect3 = global::PrimaryInterOp.Cross3Krc.ICKSyncSelect3;
using EKInterpreter = global::PrimaryInterOp.Cross3Krc.EKInterpreter;
using IKSyncError = global::PrimaryInterOp.Cross3Krc.IKSyncError;
using KSyncFactory = global::PrimaryInterOp.Cross3Krc.KrcServiceFactory;
using System.Runtime.InteropServices;

namespace BelneVel.KRCModel.Robot.Interpreter.Implementation
{
    /// <summary>
    /// One instance serves exactly one interpreter type; the getters return null, empty or Unknown
    /// values when that type has no variable name mapped for the value asked for.
    /// </summary>
    public class InterpreterImpl : ModelElementImpl, IInterpreter
    {
        /// <summary>
        /// Class id of the COM service factory; each of the three lazy service getters creates a
        /// factory from it, requests its service and releases the factory again.
        /// </summary>
        private const string ServiceFactoryClsid = "307230E1-B48F-11D4-B053-00A0D21AFA30";

        /// <summary>
        /// Thread-static, so every thread has its own cached service and all instances on one
        /// thread share it; a new thread starts with null and creates its own on first access.
        /// </summary>
        [ThreadStatic]
        private static CKSyncMisc _syncMisc;
        [ThreadStatic]
        private static CKSyncModule _syncModule;
        [ThreadStatic]
        private static CKSyncSelect3 _syncSelect;
        /// <summary>
        /// Decides the variable names used, the run-failed bit index and whether the
        /// submit-specific or the general COM calls are made.
        /// </summary>
        private readonly InterpreterTypes interpreterType;
        /// <summary>
        /// Last parsed $PRO_IP1 content; overwritten by the CallerStack, ProIP and ProgramInfo
        /// getters and by OnProIPChanged, and patched in place by OnProInfoChanged.
        /// </summary>
        private ProgramInformationMovement currentMovementInfo;
        /// <summary>
        /// Last parsed program info; set by RefreshProgramInformation and OnProInfoChanged, and
        /// used by OnProInfoChanged as the baseline to decide whether anything changed.
        /// </summary>
        private ProgramInformation currentProgramInformation;
        private IKRLVariables krlVars;
        private ProIPChangedEventHandler programIPChangedEvent;
        private EventHandler<ProgramInfoChangedEventArgs> programInfoChangedEvent;
        private ProgramModeChangedEventHandler programModeChangedEvent;
        /// <summary>
        /// Name last reported to ProgramNameChanged handlers, sent as the old name in the next
        /// event; starts empty.
        /// </summary>
        private string programName;
        private ProgramNameChangedEventHandler programNameChangedEvent;
        private ProgramStateChangedEventHandler programStateChangedEvent;
        /// <summary>
        /// These two flags keep OnProIPChanged and OnProInfoChanged attached at most once each,
        /// because two public events can share the IP subscription.
        /// </summary>
        private bool subscribedProIPChanged;
        private bool subscribedProInfoChanged;
        /// <summary>
        /// Cache keyed by the exact variable name string; returning the same VariableInfo each time
        /// is what lets -= remove a handler added earlier with +=.
        /// </summary>
        private IDictionary<string, VariableInfo> usedVariables;
        /// <summary>
        /// The run-failed variable, fetched once in ObserveSubmitRunFailed and detached in Dispose.
        /// </summary>
        private VariableInfo varSubmitRunFailed;
        private bool runFailed;

        /// <summary>
        /// krlVars must be assigned before ObserveSubmitRunFailed runs, since that call indexes it.
        /// </summary>
        public InterpreterImpl(InterpretersImpl parent, InterpreterTypes type, IKRLVariables variables)
            : base(parent)
        {
            programName = string.Empty;
            usedVariables = new Dictionary<string, VariableInfo>();

            krlVars = variables;
            interpreterType = type;

            ObserveSubmitRunFailed();
        }

        /// <summary>
        /// Refreshes and parses $PRO_IP1 and stores the result in currentMovementInfo; returns an
        /// empty array when the type has no IP variable (every type except Robot), the variable
        /// does not exist, parsing yields null or the parsed stack is null.
        /// </summary>
        CallerStackItem[] IInterpreter.CallerStack
        {
            get
            {
                var variableInfo = GetProIPVariable();
                if (variableInfo == null)
                {
                    return new CallerStackItem[0];
                }

                variableInfo.Refresh();

                currentMovementInfo = ProIPConverter.ParseProIp(variableInfo.RawValue.ToString());
                if (currentMovementInfo?.CallerStack == null)
                {
                    return new CallerStackItem[0];
                }

                return currentMovementInfo.CallerStack;
            }
        }

        /// <summary>
        /// Returns the module dependency list the COM module service reports for this interpreter;
        /// COM failures are rethrown as the exception ComError.Handling builds from the service's
        /// error interface.
        /// </summary>
        string[] IInterpreter.LinkList
        {
            get
            {
                try
                {
                    return (string[])SyncModule.ModuleDependenciesList((EKInterpreter)interpreterType);
                }
                catch (COMException ex)
                {
                    throw ComError.Handling((IKSyncError)SyncModule, ex);
                }
            }
        }

        /// <summary>
        /// Null when there is no IP variable or its refreshed raw text does not parse; otherwise
        /// wraps the freshly parsed movement info, which is also kept in currentMovementInfo.
        /// </summary>
        ProcessInstructionPointer IInterpreter.ProIP
        {
            get
            {
                var variableInfo = GetProIPVariable();
                if (variableInfo == null)
                {
                    return null;
                }

                variableInfo.Refresh();
                currentMovementInfo = ProIPConverter.ParseProIp(variableInfo.RawValue.ToString());

                return currentMovementInfo != null ? new ProcessInstructionPointer(currentMovementInfo) : null;
            }
        }

        /// <summary>
        /// Refreshes program info first and returns null when the type has no program-info variable
        /// name. For Robot the refreshed IP is parsed and the program info's name, mode and state
        /// are copied onto it, so one object carries both position and program status; for the
        /// other types, or when the IP does not parse, the plain program info is returned.
        /// </summary>
        ProgramInformation IInterpreter.ProgramInfo
        {
            get
            {
                if (!RefreshProgramInformation())
                {
                    return null;
                }

                var variableInfo = GetProIPVariable();
                if (variableInfo != null)
                {
                    variableInfo.Refresh();

                    // Additionally to P_ setting, the SEL_NAME, MODE and STATE are updated
                    currentMovementInfo = ProIPConverter.ParseProIp(variableInfo.RawValue.ToString());
                    if (currentMovementInfo != null)
                    {
                        currentMovementInfo.SelectedName = currentProgramInformation.SelectedName;
                        currentMovementInfo.Mode = currentProgramInformation.Mode;
                        currentMovementInfo.State = currentProgramInformation.State;

                        return currentMovementInfo;
                    }
                }

                return currentProgramInformation;
            }
        }

        /// <summary>
        /// Reads the refreshed P_MODE value and converts it, with Unknown when no variable is
        /// mapped; the setter converts the mode back to a raw value and writes it, and does nothing
        /// when no variable is mapped.
        /// </summary>
        ProModes IInterpreter.ProgramMode
        {
            get
            {
                var variableInfo = GetProModeVariable();
                if (variableInfo == null)
                {
                    return ProModes.Unknown;
                }

                variableInfo.Refresh();

                return ProIPConverter.ConvertProMode(variableInfo.RawValue);
            }
            set
            {
                var variableInfo = GetProModeVariable();
                if (variableInfo != null)
                {
                    variableInfo.RawValue = ProIPConverter.ConvertProMode(value);
                }
            }
        }

        /// <summary>
        /// Empty string when no name variable is mapped for the type; otherwise the SEL_NAME value
        /// converted to text.
        /// </summary>
        string IInterpreter.ProgramName
        {
            get
            {
                var variableInfo = GetProNameVariable();
                return variableInfo == null ? string.Empty : variableInfo.ConvertToString(true);
            }
        }

        /// <summary>
        /// For Submit the state comes from $PRO_STATE0, every other mapped type uses P_STATE of its
        /// $PROG_INFO entry; Unknown when nothing is mapped.
        /// </summary>
        ProStates IInterpreter.ProgramState
        {
            get
            {
                var variableInfo = GetProStateVariable();
                if (variableInfo == null)
                {
                    return ProStates.Unknown;
                }

                variableInfo.Refresh();

                return ProIPConverter.ConvertProState(variableInfo.RawValue);
            }
        }

        InterpreterTypes IInterpreter.Type => interpreterType;

        /// <summary>
        /// The setter raises RunFailedChanged on every assignment, including when the value does
        /// not change.
        /// </summary>
        public bool RunFailed
        {
            get
            {
                return runFailed;
            }
            private set
            {
                runFailed = value;
                RunFailedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// For types without an IP variable both accessors return at once, so the handler is never
        /// stored; UnsubscribeProIPChanged detaches only once both the IP and the program-info
        /// delegates are empty.
        /// </summary>
        event ProIPChangedEventHandler IInterpreter.ProIPChanged
        {
            add
            {
                var variableInfo = GetProIPVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programIPChangedEvent += value;
                SubscribeProIPChanged();
            }
            remove
            {
                var variableInfo = GetProIPVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programIPChangedEvent -= value;
                UnsubscribeProIPChanged();
            }
        }

        /// <summary>
        /// Also subscribes to IP changes so that, for Robot, every instruction-pointer update
        /// raises a program-info event too; for other types SubscribeProIPChanged finds no IP
        /// variable and returns.
        /// </summary>
        event EventHandler<ProgramInfoChangedEventArgs> IInterpreter.ProgramInfoChanged
        {
            add
            {
                var variableInfo = GetProInfoVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programInfoChangedEvent += value;
                SubscribeProInfoChanged();

                // If ProInfo is notified by ProIp-Value as well
                SubscribeProIPChanged();
            }
            remove
            {
                var variableInfo = GetProInfoVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programInfoChangedEvent -= value;
                UnsubscribeProInfoChanged();
                UnsubscribeProIPChanged();
            }
        }

        /// <summary>
        /// The first handler attaches OnProModeChanged to the variable; each later handler is
        /// instead called once at once with the current mode, while the first one gets no such
        /// initial call.
        /// </summary>
        event ProgramModeChangedEventHandler IInterpreter.ProgramModeChanged
        {
            add
            {
                var variableInfo = GetProModeVariable();
                if (variableInfo == null)
                {
                    return;
                }

                if (programModeChangedEvent == null)
                {
                    programModeChangedEvent += value;
                    variableInfo.Changed += OnProModeChanged;
                }
                else
                {
                    programModeChangedEvent += value;
                    // Called directly rather than through InvokeCallback, so an exception thrown
                    // by this handler reaches the code that ran +=.
                    value(this, new ProgramModeChangedEventArgs(((IInterpreter)this).ProgramMode));
                }
            }
            remove
            {
                var variableInfo = GetProModeVariable();
                if (variableInfo == null)
                {
                    return;
                }

                // The variable handler is detached only when the last subscriber is gone; removing
                // a handler that was never added leaves the delegate unchanged.
                programModeChangedEvent -= value;
                if (programModeChangedEvent == null)
                {
                    variableInfo.Changed -= OnProModeChanged;
                }
            }
        }

        event ProgramNameChangedEventHandler IInterpreter.ProgramNameChanged
        {
            add
            {
                var variableInfo = GetProNameVariable();
                if (variableInfo == null)
                {
                    return;
                }

                if (programNameChangedEvent == null)
                {
                    programNameChangedEvent += value;
                    variableInfo.Changed += OnProNameChanged;
                }
                else
                {
                    programNameChangedEvent += value;
                    // The initial call for a later subscriber reports an empty old name together
                    // with the current name.
                    value(this, new ProgramNameChangedEventArgs(string.Empty, ((IInterpreter)this).ProgramName));
                }
            }
            remove
            {
                var variableInfo = GetProNameVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programNameChangedEvent -= value;
                if (programNameChangedEvent == null)
                {
                    variableInfo.Changed -= OnProNameChanged;
                }
            }
        }

        event ProgramStateChangedEventHandler IInterpreter.ProgramStateChanged
        {
            add
            {
                var variableInfo = GetProStateVariable();
                if (variableInfo == null)
                {
                    return;
                }

                if (programStateChangedEvent == null)
                {
                    programStateChangedEvent += value;
                    variableInfo.Changed += OnProStateChanged;
                }
                else
                {
                    programStateChangedEvent += value;
                    // Later subscribers immediately receive the current refreshed state, just as
                    // ProgramModeChanged does for modes.
                    value(this, new ProgramStateChangedEventArgs(((IInterpreter)this).ProgramState));
                }
            }
            remove
            {
                var variableInfo = GetProStateVariable();
                if (variableInfo == null)
                {
                    return;
                }

                programStateChangedEvent -= value;
                if (programStateChangedEvent == null)
                {
                    variableInfo.Changed -= OnProStateChanged;
                }
            }
        }

        public event EventHandler RunFailedChanged;

        /// <summary>
        /// Creates the service only when this thread has none yet; the factory is released in
        /// finally even if GetService throws, and in that case _syncSelect stays null so the next
        /// access tries again.
        /// </summary>
        internal static CKSyncSelect3 SyncSelect
        {
            get
            {
                if (_syncSelect == null)
                {
                    var syncFactory = (KSyncFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(ServiceFactoryClsid)));
                    try
                    {
                        _syncSelect = (CKSyncSelect3)syncFactory.GetService("WBC_KrcLib.SyncSelect", "InterpreterImpl");
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(syncFactory);
                    }
                }

                return _syncSelect;
            }
        }

        /// <summary>
        /// Same lazy per-thread creation as SyncSelect, for the module service used by LinkList.
        /// </summary>
        internal static CKSyncModule SyncModule
        {
            get
            {
                if (_syncModule == null)
                {
                    var syncFactory = (KSyncFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(ServiceFactoryClsid)));
                    try
                    {
                        _syncModule = (CKSyncModule)syncFactory.GetService("WBC_KrcLib.SyncModule", "InterpreterImpl");
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(syncFactory);
                    }
                }

                return _syncModule;
            }
        }

        /// <summary>
        /// Same lazy per-thread creation as SyncSelect, for the misc service; it is only created
        /// and released in this class.
        /// </summary>
        internal static CKSyncMisc SyncMisc
        {
            get
            {
                if (_syncMisc == null)
                {
                    var syncFactory = (KSyncFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(ServiceFactoryClsid)));
                    try
                    {
                        _syncMisc = (CKSyncMisc)syncFactory.GetService("WBC_KrcLib.SyncMisc", "InterpreterImpl");
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(syncFactory);
                    }
                }

                return _syncMisc;
            }
        }

        /// <summary>
        /// IsSubmit picks the call: non-Robot types pass their type as a short to the submit
        /// variant, the rest pass it cast to EKInterpreter; COM errors are converted through
        /// ComError.Handling.
        /// </summary>
        void IInterpreter.Cancel()
        {
            try
            {
                if (IsSubmit())
                {
                    SyncSelect.CancelSubmit((short)interpreterType);
                }
                else
                {
                    SyncSelect.Cancel((EKInterpreter)interpreterType);
                }
            }
            catch (COMException ex)
            {
                throw ComError.Handling((IKSyncError)SyncSelect, ex);
            }
        }

        /// <summary>
        /// Same branching and error conversion as Cancel, using the reset calls.
        /// </summary>
        void IInterpreter.Reset()
        {
            try
            {
                if (IsSubmit())
                {
                    SyncSelect.ResetSubmit((short)interpreterType);
                }
                else
                {
                    SyncSelect.Reset((EKInterpreter)interpreterType);
                }
            }
            catch (COMException ex)
            {
                throw ComError.Handling((IKSyncError)SyncSelect, ex);
            }
        }

        /// <summary>
        /// Every type, including Robot, goes through SelectSubmit with its type passed as a short.
        /// </summary>
        void IInterpreter.Select(string name, string parameter, bool forceSelect)
        {
            try
            {
                SyncSelect.SelectSubmit(name, parameter, (short)interpreterType, forceSelect);
            }
            catch (COMException ex)
            {
                throw ComError.Handling((IKSyncError)SyncSelect, ex);
            }
        }

        /// <summary>
        /// Same branching and error conversion as Cancel, using the start calls.
        /// </summary>
        void IInterpreter.Start()
        {
            try
            {
                if (IsSubmit())
                {
                    SyncSelect.StartSubmit((short)interpreterType);
                }
                else
                {
                    SyncSelect.Start((EKInterpreter)interpreterType);
                }
            }
            catch (COMException ex)
            {
                throw ComError.Handling((IKSyncError)SyncSelect, ex);
            }
        }

        /// <summary>
        /// Same branching and error conversion as Cancel, using the stop calls.
        /// </summary>
        void IInterpreter.Stop()
        {
            try
            {
                if (IsSubmit())
                {
                    SyncSelect.StopSubmit((short)interpreterType);
                }
                else
                {
                    SyncSelect.Stop((EKInterpreter)interpreterType);
                }
            }
            catch (COMException ex)
            {
                throw ComError.Handling((IKSyncError)SyncSelect, ex);
            }
        }

        /// <summary>
        /// Only Robot may set a line, because only it has the $PRO_IP1 structure; any other type
        /// throws NotSupportedException.
        /// </summary>
        void IInterpreter.SetLine(int lineNumber)
        {
            if (interpreterType != InterpreterTypes.Robot)
            {
                throw new NotSupportedException(
                    string.Format("Line selection for interpreter type {0} not supported!", interpreterType));
            }

            // Writes the SNR member of $PRO_IP1, passing an empty string as SetVar's first
            // argument.
            krlVars.SetVar(string.Empty, "$PRO_IP1.SNR", lineNumber);
        }

        /// <summary>
        /// A second call returns at once through the disposed flag. When disposing, cached
        /// variables that implement IDisposable are disposed and the calling thread's COM services
        /// are released and nulled, so other instances on that thread create new ones on their next
        /// access.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (var disposableVariable in usedVariables.Values.OfType<IDisposable>())
                {
                    disposableVariable.Dispose();
                }

                usedVariables = null;

                if (_syncSelect != null)
                {
                    Marshal.ReleaseComObject(_syncSelect);
                    _syncSelect = null;
                }

                if (_syncModule != null)
                {
                    Marshal.ReleaseComObject(_syncModule);
                    _syncModule = null;
                }

                if (_syncMisc != null)
                {
                    Marshal.ReleaseComObject(_syncMisc);
                    _syncMisc = null;
                }

                if (varSubmitRunFailed != null)
                {
                    // Detached before dropping the reference so the variable no longer calls back
                    // into this instance.
                    varSubmitRunFailed.Changed -= OnSubmitRunFailedChanged;
                    varSubmitRunFailed = null;
                }

                krlVars = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the other lookups, this one also asks krlVars for the variable state and returns
        /// null when it is the default VarState, which treats the variable as absent.
        /// </summary>
        private VariableInfo GetProIPVariable()
        {
            var varName = GetProIPVariableName();
            if (string.IsNullOrEmpty(varName))
            {
                return null;
            }

            if (krlVars.GetVarState(varName) == default(VarState))
            {
                // Var doesn't exists
                return null;
            }

            return GetVariableInfo(varName);
        }

        /// <summary>
        /// Only Robot has an instruction-pointer variable; every other type gets an empty name and
        /// therefore a null VariableInfo.
        /// </summary>
        private string GetProIPVariableName()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Robot:
                    return "$PRO_IP1";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// No existence check here; the result is null only when the type has no mapped name.
        /// </summary>
        private VariableInfo GetProInfoVariable()
        {
            var varName = GetProInfoVariableName();
            return GetVariableInfo(varName);
        }

        /// <summary>
        /// Robot maps to entry 1, Submit to 2 and SubExt1 to SubExt7 to entries 3 to 9; for example
        /// SubExt4 yields $PROG_INFO[6]. Any other type yields an empty name.
        /// </summary>
        private string GetProInfoVariableName()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Robot:
                    return "$PROG_INFO[1]";
                case InterpreterTypes.Submit:
                    return "$PROG_INFO[2]";
                case InterpreterTypes.SubExt1:
                    return "$PROG_INFO[3]";
                case InterpreterTypes.SubExt2:
                    return "$PROG_INFO[4]";
                case InterpreterTypes.SubExt3:
                    return "$PROG_INFO[5]";
                case InterpreterTypes.SubExt4:
                    return "$PROG_INFO[6]";
                case InterpreterTypes.SubExt5:
                    return "$PROG_INFO[7]";
                case InterpreterTypes.SubExt6:
                    return "$PROG_INFO[8]";
                case InterpreterTypes.SubExt7:
                    return "$PROG_INFO[9]";
                default:
                    return string.Empty;
            }
        }

        private VariableInfo GetProModeVariable()
        {
            var varName = GetProModeVariableName();
            return GetVariableInfo(varName);
        }

        /// <summary>
        /// Same index mapping as GetProInfoVariableName, selecting the P_MODE member.
        /// </summary>
        private string GetProModeVariableName()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Robot:
                    return "$PROG_INFO[1].P_MODE";
                case InterpreterTypes.Submit:
                    return "$PROG_INFO[2].P_MODE";
                case InterpreterTypes.SubExt1:
                    return "$PROG_INFO[3].P_MODE";
                case InterpreterTypes.SubExt2:
                    return "$PROG_INFO[4].P_MODE";
                case InterpreterTypes.SubExt3:
                    return "$PROG_INFO[5].P_MODE";
                case InterpreterTypes.SubExt4:
                    return "$PROG_INFO[6].P_MODE";
                case InterpreterTypes.SubExt5:
                    return "$PROG_INFO[7].P_MODE";
                case InterpreterTypes.SubExt6:
                    return "$PROG_INFO[8].P_MODE";
                case InterpreterTypes.SubExt7:
                    return "$PROG_INFO[9].P_MODE";
                default:
                    return string.Empty;
            }
        }

        private VariableInfo GetProNameVariable()
        {
            var varName = GetProNameVariableName();
            return GetVariableInfo(varName);
        }

        /// <summary>
        /// Same index mapping as GetProInfoVariableName, selecting the SEL_NAME member.
        /// </summary>
        private string GetProNameVariableName()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Robot:
                    return "$PROG_INFO[1].SEL_NAME[]";
                case InterpreterTypes.Submit:
                    return "$PROG_INFO[2].SEL_NAME[]";
                case InterpreterTypes.SubExt1:
                    return "$PROG_INFO[3].SEL_NAME[]";
                case InterpreterTypes.SubExt2:
                    return "$PROG_INFO[4].SEL_NAME[]";
                case InterpreterTypes.SubExt3:
                    return "$PROG_INFO[5].SEL_NAME[]";
                case InterpreterTypes.SubExt4:
                    return "$PROG_INFO[6].SEL_NAME[]";
                case InterpreterTypes.SubExt5:
                    return "$PROG_INFO[7].SEL_NAME[]";
                case InterpreterTypes.SubExt6:
                    return "$PROG_INFO[8].SEL_NAME[]";
                case InterpreterTypes.SubExt7:
                    return "$PROG_INFO[9].SEL_NAME[]";
                default:
                    return string.Empty;
            }
        }

        private VariableInfo GetProStateVariable()
        {
            var varName = GetProStateVariableName();
            return GetVariableInfo(varName);
        }

        /// <summary>
        /// Same index mapping as the other names except Submit, which reads $PRO_STATE0 instead of
        /// $PROG_INFO[2].P_STATE.
        /// </summary>
        private string GetProStateVariableName()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Robot:
                    return "$PROG_INFO[1].P_STATE";
                case InterpreterTypes.Submit:
                    return "$PRO_STATE0";
                case InterpreterTypes.SubExt1:
                    return "$PROG_INFO[3].P_STATE";
                case InterpreterTypes.SubExt2:
                    return "$PROG_INFO[4].P_STATE";
                case InterpreterTypes.SubExt3:
                    return "$PROG_INFO[5].P_STATE";
                case InterpreterTypes.SubExt4:
                    return "$PROG_INFO[6].P_STATE";
                case InterpreterTypes.SubExt5:
                    return "$PROG_INFO[7].P_STATE";
                case InterpreterTypes.SubExt6:
                    return "$PROG_INFO[8].P_STATE";
                case InterpreterTypes.SubExt7:
                    return "$PROG_INFO[9].P_STATE";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Empty or null names give null without touching krlVars; otherwise the first call for a
        /// name fetches it through the krlVars indexer and stores it, and every later call with the
        /// same string returns that same object.
        /// </summary>
        private VariableInfo GetVariableInfo(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            VariableInfo variableInfo;
            if (!usedVariables.TryGetValue(name, out variableInfo))
            {
                variableInfo = krlVars[name];
                usedVariables[name] = variableInfo;
            }

            return variableInfo;
        }

        /// <summary>
        /// Calls each subscriber separately via DynamicInvoke so one throwing handler does not stop
        /// the rest; a failure is only traced with the target, method name, exception text and
        /// delegate type name.
        /// </summary>
        private void InvokeCallback(MulticastDelegate handler, EventArgs args)
        {
            Delegate[] invocationList = handler.GetInvocationList();
            foreach (Delegate dlg in invocationList)
            {
                try
                {
                    dlg.DynamicInvoke(this, args);
                }
                catch (Exception exception)
                {
                    Trace.TraceError("Invoke {3} failed for {0}.{1}: {2}", dlg.Target, dlg.Method.Name,
                        exception.ToString(), handler.GetType().Name);
                }
            }
        }

        /// <summary>
        /// True for every type except Robot, the default value and None; for example SubExt3 and
        /// Expression both count as submit.
        /// </summary>
        private bool IsSubmit()
        {
            return (interpreterType != InterpreterTypes.Robot
                    && interpreterType != default(InterpreterTypes)
                    && interpreterType != InterpreterTypes.None);
        }

        /// <summary>
        /// Runs when $PRO_IP1 reports a change; the sender must be the VariableInfo, otherwise
        /// InvalidCastException is thrown.
        /// </summary>
        private void OnProIPChanged(object sender, EventArgs ea)
        {
            var vi = sender as VariableInfo;
            if (vi == null)
            {
                throw new InvalidCastException("Casting to VariableInfo failed in InterpreterImpl.OnProIPChanged");
            }

            // Parses the value carried by the notifying variable without calling Refresh; an
            // unparsable value ends the handler with no events raised.
            currentMovementInfo = ProIPConverter.ParseProIp(vi.RawValue.ToString());
            if (currentMovementInfo == null)
            {
                return;
            }

            // Program info is loaded once if nothing is cached yet, so the first movement event
            // can already carry name, mode and state.
            if (currentProgramInformation == null)
            {
                RefreshProgramInformation();
            }

            if (currentProgramInformation != null)
            {
                currentMovementInfo.SelectedName = currentProgramInformation.SelectedName;
                currentMovementInfo.Mode = currentProgramInformation.Mode;
                currentMovementInfo.State = currentProgramInformation.State;
            }

            // The IP event is raised before the program-info event, both with the same merged
            // object.
            RaiseProIPChanged(currentMovementInfo);
            RaiseProgramInfoChanged(currentMovementInfo);
        }

        /// <summary>
        /// Runs when the program-info variable changes and reads its current raw value through the
        /// cached VariableInfo.
        /// </summary>
        private void OnProInfoChanged(object sender, EventArgs e)
        {
            var parsedInfo = ProIPConverter.ParseProgInfo(GetProInfoVariable().RawValue.ToString());

            // Copies the cached info so the comparison uses the values as they were before this
            // update.
            var lastPi = currentProgramInformation != null ? new ProgramInformation(currentProgramInformation) : null;
            // Raises only on the first call or when mode, selected name or state differ; a change
            // in Line alone raises nothing and does not update the cache.
            if (lastPi == null
                || lastPi.Mode != parsedInfo.Mode
                || lastPi.SelectedName != parsedInfo.SelectedName
                || lastPi.State != parsedInfo.State)
            {
                // When movement info exists it is updated, Line included, and sent instead of
                // parsedInfo, so subscribers keep seeing one object that carries position data.
                if (currentMovementInfo != null)
                {
                    currentMovementInfo.SelectedName = parsedInfo.SelectedName;
                    currentMovementInfo.State = parsedInfo.State;
                    currentMovementInfo.Mode = parsedInfo.Mode;
                    currentMovementInfo.Line = parsedInfo.Line;

                    RaiseProgramInfoChanged(currentMovementInfo);
                }
                else
                {
                    RaiseProgramInfoChanged(parsedInfo);
                }

                // The cache is updated only after subscribers ran, so during their callbacks
                // currentProgramInformation still holds the previous value.
                currentProgramInformation = parsedInfo;
            }
        }

        private void OnProModeChanged(object sender, EventArgs e)
        {
            // Copied to a local so the null check and the invocation use the same delegate
            // instance.
            var eventHandler = programModeChangedEvent;
            if (eventHandler != null)
            {
                // Uses the variable's current raw value without refreshing it first.
                InvokeCallback(eventHandler, new ProgramModeChangedEventArgs(ProIPConverter.ConvertProMode(GetProModeVariable().RawValue)));
            }
        }

        private void OnProNameChanged(object sender, EventArgs e)
        {
            var eventHandler = programNameChangedEvent;
            if (eventHandler != null)
            {
                // The new name is taken with ConvertToString(false), unlike the getter which
                // passes true.
                var name = GetProNameVariable().ConvertToString(false);
                InvokeCallback(eventHandler, new ProgramNameChangedEventArgs(programName, name));
                // Stored only while handlers exist, so a subscriber added later can see an old
                // name that is out of date.
                programName = name;
            }
        }

        private void OnProStateChanged(object sender, EventArgs e)
        {
            var eventHandler = programStateChangedEvent;
            if (eventHandler != null)
            {
                InvokeCallback(eventHandler, new ProgramStateChangedEventArgs(ProIPConverter.ConvertProState(GetProStateVariable().RawValue)));
            }
        }

        /// <summary>
        /// Builds a ProcessInstructionPointer and the caller stack from the same movement info and
        /// sends them together.
        /// </summary>
        private void RaiseProIPChanged(ProgramInformationMovement movementInfo)
        {
            var programInfoChangedDelegate = programIPChangedEvent;
            if (programInfoChangedDelegate != null)
            {
                var procIp = new ProcessInstructionPointer(movementInfo);
                var proIPChangedEventArgs = new ProIPChangedEventArgs(procIp, movementInfo.CallerStack);
                InvokeCallback(programInfoChangedDelegate, proIPChangedEventArgs);
            }
        }

        private void RaiseProgramInfoChanged(ProgramInformation newInfo)
        {
            var eventHandler = programInfoChangedEvent;
            if (eventHandler != null)
            {
                InvokeCallback(eventHandler, new ProgramInfoChangedEventArgs(newInfo));
            }
        }

        /// <summary>
        /// Returns false only when no program-info variable name is mapped; otherwise refreshes,
        /// parses and overwrites the cached info, which also resets the baseline OnProInfoChanged
        /// compares against.
        /// </summary>
        private bool RefreshProgramInformation()
        {
            var vi = GetProInfoVariable();
            if (vi == null)
            {
                return false;
            }

            vi.Refresh();

            currentProgramInformation = ProIPConverter.ParseProgInfo(vi.RawValue.ToString());
            return true;
        }

        private void SubscribeProIPChanged()
        {
            // The flag ensures only one attachment even though both ProIPChanged and
            // ProgramInfoChanged call this method.
            if (!subscribedProIPChanged)
            {
                var variableInfo = GetProIPVariable();
                // Types without an IP variable have nothing to observe here.
                if (variableInfo == null)
                {
                    return;
                }

                variableInfo.Changed += OnProIPChanged;
                subscribedProIPChanged = true;
            }
        }

        /// <summary>
        /// Called only from the ProgramInfoChanged add accessor after its null check, so
        /// variableInfo is not null here.
        /// </summary>
        private void SubscribeProInfoChanged()
        {
            if (!subscribedProInfoChanged)
            {
                var variableInfo = GetProInfoVariable();
                variableInfo.Changed += OnProInfoChanged;
                subscribedProInfoChanged = true;
            }
        }

        private void UnsubscribeProIPChanged()
        {
            // The IP handler serves both the IP and the program-info events, so it stays attached
            // while either delegate still has subscribers.
            if (subscribedProIPChanged &&
                programIPChangedEvent == null &&
                programInfoChangedEvent == null)
            {
                var variableInfo = GetProIPVariable();
                variableInfo.Changed -= OnProIPChanged;
                subscribedProIPChanged = false;
            }
        }

        private void UnsubscribeProInfoChanged()
        {
            // Detaches only when the last program-info subscriber is gone.
            if (subscribedProInfoChanged && programInfoChangedEvent == null)
            {
                var variableInfo = GetProInfoVariable();
                variableInfo.Changed -= OnProInfoChanged;
                subscribedProInfoChanged = false;
            }
        }

        /// <summary>
        /// Every instance observes the same variable regardless of its type; types without a bit
        /// index, such as Robot, end with RunFailed false whenever it changes.
        /// </summary>
        private void ObserveSubmitRunFailed()
        {
            if (varSubmitRunFailed == null)
            {
                varSubmitRunFailed = krlVars["$SUBMIT_RUN_FAILED[]"];
            }

            varSubmitRunFailed.Changed += OnSubmitRunFailedChanged;
        }

        /// <summary>
        /// A missing or non bit-array value sets RunFailed to false; otherwise the bit for this
        /// type decides it.
        /// </summary>
        private void OnSubmitRunFailedChanged(object eventSender, EventArgs e)
        {
            var submitRunFailedValue = varSubmitRunFailed.ADSValue as BitArrayValue;
            if (submitRunFailedValue == null)
            {
                RunFailed = false;
                return;
            }

            var submitRunFailed = (BitArray)submitRunFailedValue.Value;
            var submitRunFailedArray = new bool[submitRunFailed.Count];
            submitRunFailed.CopyTo(submitRunFailedArray, 0);

            var runFailedIndex = GetRunFailedIndexByType();
            // Example: SubExt2 maps to index 2, so RunFailed becomes bit 2 of the array; an index
            // of -1 yields false without reading the array.
            RunFailed = runFailedIndex >= 0 && submitRunFailed[runFailedIndex];
        }

        /// <summary>
        /// Submit and Expression both map to bit 0, SubExt1 to SubExt7 map to bits 1 to 7, and
        /// every other type returns -1.
        /// </summary>
        private short GetRunFailedIndexByType()
        {
            switch (interpreterType)
            {
                case InterpreterTypes.Submit:
                case InterpreterTypes.Expression:
                    return 0;
                case InterpreterTypes.SubExt1:
                    return 1;
                case InterpreterTypes.SubExt2:
                    return 2;
                case InterpreterTypes.SubExt3:
                    return 3;
                case InterpreterTypes.SubExt4:
                    return 4;
                case InterpreterTypes.SubExt5:
                    return 5;
                case InterpreterTypes.SubExt6:
                    return 6;
                case InterpreterTypes.SubExt7:
                    return 7;
                default:
                    return -1;
            }
        }
    }
}
