/*
 * Decides whether a KRC variable signal may be linked to a signal that
 * ConnectionHelper.IsProconosSignal recognizes (handled here as an IMpVariable), and sets the I/O
 * directions of both variables when such a link is made, checked, undone or switched. The
 * framework calls the IConnectionAssistant members with parallel source and destination lists, and
 * each pair goes through the static CanConnect and Connect helpers. Pairs that are not KRC-to-MP
 * pass through unchanged. Services come from the constructor or are looked up in Init through
 * GetService, and Init runs before the service-dependent entry points. The command handlers read
 * the current selection from ISignalViewControlService: either the focused signal list or the
 * selected connections of the detailed view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.UIFramework;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using BelneVel.SignalConnection.KrcIoAdapter.Configuration;
using BelneVel.VisualConfig.Mediator;
using Syritia.SignalConnection.Controls;
using IConnection = Syritia.SignalConnection.IConnection;

namespace BelneVel.SignalConnection.KrcIoAdapter.Assistants
{
    /// <summary>
    /// Connection assistant for KRC/MP variable pairs; as a SyritiaComponent it also publishes its
    /// menu and global commands through Commands.
    /// </summary>
    public class KrcVariablesMpVariablesAssistant : SyritiaComponent, IConnectionAssistant
    {
        /// <summary>
        /// Passes null for every service, so each one is resolved later by Init through GetService.
        /// </summary>
        public KrcVariablesMpVariablesAssistant()
            : this(null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Stores the given services as they are. Any argument left null is looked up in Init;
        /// mpMediator is the only one that may stay null, and the commands that use it test for
        /// that.
        /// </summary>
        public KrcVariablesMpVariablesAssistant(ISignalConnection signalConnectionService, ISignalViewControlService signalViewControlService, IUIFramework2 uiFramework, ICommonResourceService2 resourceService, ISyritiaCommandManager commandManager, KrcIoAdapterConfiguration configuration, IMpMediator mpMediator)
        {
            this.signalConnectionService = signalConnectionService;
            this.signalViewControlService = signalViewControlService;
            this.uiFramework = uiFramework;
            this.resourceService = resourceService;
            this.commandManager = commandManager;
            this.configuration = configuration;
            this.mpMediator = mpMediator;
        }

        /// <summary>
        /// KRC structure type names accepted when a variable has no IEC data type and is not an
        /// array. Each name is paired with one MP name in CanConnectKrcVariableMpVariable, for
        /// example FRAME with KRL_FRAME and AXIS with AXIS.
        /// </summary>
        private static readonly HashSet<string> KrcConnectableNoneIecTypes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "AXIS", "FRAME", "POS", "E6AXIS", "E6POS", "E3POS", "E3AXIS" };

        /// <summary>
        /// Element types accepted for one-dimensional KRC arrays; compared without regard to case.
        /// </summary>
        private static readonly HashSet<string> KrcConnectableArrayTypes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "INT", "REAL", "BOOL", "CHAR" };

        /// <summary>
        /// MP structure type names accepted when an MP variable has no IEC data type; the
        /// counterparts of KrcConnectableNoneIecTypes.
        /// </summary>
        private static readonly HashSet<string> MpConnectableNoneIecTypes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "KRL_FRAME", "AXIS", "KRL_E3AXIS", "KRL_E6AXIS", "KRL_POS", "KRL_E3POS", "KRL_E6POS" };

        /// <summary>
        /// Element types accepted for one-dimensional MP arrays; DINT here is the partner of the
        /// KRC INT array element type.
        /// </summary>
        private static readonly HashSet<string> MpConnectableArrayTypes = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase) { "DINT", "REAL", "BOOL" };

        /// <summary>
        /// Read first by Init; when true, service resolution is skipped.
        /// </summary>
        private bool isInit;
        private ISignalConnection signalConnectionService;
        private IUIFramework2 uiFramework;
        private ICommonResourceService2 resourceService;
        private ISyritiaCommandManager commandManager;
        private KrcIoAdapterConfiguration configuration;
        private IMpMediator mpMediator;
        private ISignalViewControlService signalViewControlService;

        /// <summary>
        /// Builds a new set of command objects on every read, after Init has resolved the services
        /// that the handlers use later. Most actions come as a pair: a global command known only by
        /// its id, and a hideable menu command with text, tooltip, icon and a visibility predicate.
        /// Both share the same execute and state delegates.
        /// </summary>
        public override System.Collections.IEnumerable Commands
        {
            get
            {
                this.Init();

                Syritia.Components.Command switchIODirectionCommand = new GlobalSyritiaCommand(
                    "ConnectionTool.SwitchIODirection",
                    this.SwitchIODirection,
                    this.GetSwitchIODirectionState);

                Syritia.Components.Command switchIODirectionMenuCommand = new HideableCommand(
                    "ConnectionTool.HideableSwitchIODirection",
                    this.resourceService.GetString("ConnectionTool.SwitchIODirection"),
                    this.resourceService.GetString("ConnectionTool.SwitchIODirection.ToolTip"),
                    this.resourceService.GetIcon("SwitchIODirection"),
                    this.SwitchIODirection,
                    this.IsSwitchIODirectionVisible,
                    this.GetSwitchIODirectionState);

                Syritia.Components.Command goToKrcVariableCommand = new GlobalSyritiaCommand(
                    "ConnectionTool.JumpToKrcVariable",
                    this.JumpToKrcVariable,
                    this.GetJumpToKrcVariableState);

                Syritia.Components.Command goToKrcVariableMenuCommand = new HideableCommand(
                    "ConnectionTool.HideableJumpToKrcVariable",
                    this.resourceService.GetString("Jump"),
                    this.resourceService.GetString("Jump"),
                    this.resourceService.GetIcon("GoToLocation.Icon"),
                    this.JumpToKrcVariable,
                    this.IsJumpToKrcVariableVisible,
                    this.GetJumpToKrcVariableState);

                Syritia.Components.Command customSplit = new GlobalSyritiaCommand(
                    "ConnectionTool.CustomSplit",
                    this.CustomSplit,
                    this.GetCustomSplitState);

                Syritia.Components.Command customUnsplit = new GlobalSyritiaCommand(
                    "ConnectionTool.CustomUnsplit",
                    this.CustomUnsplit,
                    this.GetCustomUnsplitState);

                // Joins the custom split with the framework command registered as
                // "ConnectionTool.Split". The lookup result is dereferenced directly, so that
                // command must be registered with the command manager before this getter runs.
                Syritia.Components.Command SplitWrapper = new CombinedCommand(
                      "ConnectionTool.SplitWrapper",
                        new Syritia.Components.Command[] { customSplit, this.commandManager.GetCommandInfo("ConnectionTool.Split").Command });

                // Same pairing for unsplit, with the command registered as
                // "ConnectionTool.Unsplit".
                Syritia.Components.Command UnsplitWrapper = new CombinedCommand(
                      "ConnectionTool.UnsplitWrapper",
                        new Syritia.Components.Command[] { customUnsplit, this.commandManager.GetCommandInfo("ConnectionTool.Unsplit").Command });

                Syritia.Components.Command activateSegmentConnectionsCommand = new GlobalSyritiaCommand(
                    "ConnectionTool.ActivateSegmentConnections",
                    this.ActivateSegmentConnections,
                    this.GetActivateSegmentConnectionsState);

                Syritia.Components.Command menuActivateSegmentConnectionsCommand = new HideableCommand(
                    "ConnectionTool.HideableActivateSegmentConnections",
                    this.resourceService.GetString("ConnectionTool.ActivateSegmentConnections"),
                    this.resourceService.GetString("ConnectionTool.ActivateSegmentConnections.ToolTip"),
                    this.resourceService.GetIcon("MultiprogIoConfiguration"),
                    this.ActivateSegmentConnections,
                    this.IsActivateSegmentConnectionsVisible,
                    this.GetActivateSegmentConnectionsState);

                Syritia.Components.Command activateVariablesConnectionsCommand = new GlobalSyritiaCommand(
                    "ConnectionTool.ActivateVariablesConnections",
                    this.ActivateVariablesConnections,
                    this.GetActivateVariablesConnectionsState);

                Syritia.Components.Command menuActivateVariablesConnectionsCommand = new HideableCommand(
                    "ConnectionTool.HideableActivateVariablesConnections",
                    this.resourceService.GetString("ConnectionTool.ActivateVariablesConnections"),
                    this.resourceService.GetString("ConnectionTool.ActivateVariablesConnections.ToolTip"),
                    this.resourceService.GetIcon("VariableList.Icon"),
                    this.ActivateVariablesConnections,
                    this.IsActivateVariablesConnectionsVisible,
                    this.GetActivateVariablesConnectionsState);

                return new Syritia.Components.Command[]
                {
                    switchIODirectionCommand,
                    switchIODirectionMenuCommand,
                    goToKrcVariableCommand,
                    goToKrcVariableMenuCommand,
                    customSplit,
                    customUnsplit,
                    SplitWrapper,
                    UnsplitWrapper,
                    activateSegmentConnectionsCommand,
                    menuActivateSegmentConnectionsCommand,
                    activateVariablesConnectionsCommand,
                    menuActivateVariablesConnectionsCommand
                };
            }
        }

        #region CheckConnectable
        /// <summary>
        /// Returns true only for global IKrcVariable instances that have an IEC data type, are a
        /// one-dimensional array with a listed element type, or are a listed structure type.
        /// Example: a global REAL array with one index dimension passes, and the same array with
        /// two dimensions fails.
        /// </summary>
        public static bool IsKrcConnectable(IIOSignal variable)
        {
            IKrcVariable var = variable as IKrcVariable;

            if (var == null)
                return false;
            // Non-global KRC variables are never connectable, whatever their type.
            if (var.IsGlobal == false)
                return false;
            // Any IEC data type is accepted here; whether the MP side has the same type is checked
            // later.
            if (var.DataType != IecType.None)
                return true;

            if (var.IsArray)
            {
                if (var.ArrayIndices.Count != 1)
                    return false;

                return KrcConnectableArrayTypes.Contains(var.ArrayElementType);
            }

            return KrcConnectableNoneIecTypes.Contains(var.TypeName);
        }

        /// <summary>
        /// Same rules as IsKrcConnectable, applied to IMpVariable and its own type lists, but
        /// without any global-scope requirement.
        /// </summary>
        public static bool IsMpConnectable(IIOSignal variable)
        {
            IMpVariable var = variable as IMpVariable;

            if (var == null)
                return false;
            if (var.DataType != IecType.None)
                return true;

            if (var.IsArray)
            {
                if (var.ArrayIndices.Count != 1)
                    return false;

                return MpConnectableArrayTypes.Contains(var.ArrayElementType);
            }

            return MpConnectableNoneIecTypes.Contains(var.TypeName);
        }

        /// <summary>
        /// True when one side is a KRC variable signal and the other a Proconos signal, in either
        /// order. Two KRC signals, two Proconos signals, or any other mix give false.
        /// </summary>
        public static bool IsKrcVariableMpVariablePair(ConnectableSignal signal1, ConnectableSignal signal2)
        {
            if (ConnectionHelper.IsKrcVariablesSignal(signal1))
            {
                if (ConnectionHelper.IsProconosSignal(signal2))
                    return true;
            }
            if (ConnectionHelper.IsKrcVariablesSignal(signal2))
            {
                if (ConnectionHelper.IsProconosSignal(signal1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Overload for existing connections: maps both ends to connectable signals first. Connect
        /// uses it to count the KRC/MP links already present.
        /// </summary>
        public static bool IsKrcVariableMpVariablePair(ISignalConnection signalConnectionService, ConnectedSignal signal1, ConnectedSignal signal2)
        {
            return KrcVariablesMpVariablesAssistant.IsKrcVariableMpVariablePair(
                signalConnectionService.GetConnectableSignal(signal1),
                signalConnectionService.GetConnectableSignal(signal2));
        }

        /// <summary>
        /// Default form, which also refuses when either side is already connected.
        /// </summary>
        public static bool CanConnect(ISignalConnection signalConnectionService, ConnectableSignal source, ConnectableSignal destination)
        {
            return CanConnect(signalConnectionService, source, destination, false);
        }

        /// <summary>
        /// Returns true for every pair that is not KRC/MP, so this assistant does not veto links it
        /// does not handle. Otherwise it puts the KRC side first for the private check.
        /// </summary>
        public static bool CanConnect(ISignalConnection signalConnectionService, ConnectableSignal source, ConnectableSignal destination, bool ignoreIsConnectedCheck)
        {
            if (!IsKrcVariableMpVariablePair(source, destination))
                return true;

            if (ConnectionHelper.IsKrcVariablesSignal(source))
                return KrcVariablesMpVariablesAssistant.CanConnectKrcVariableMpVariable(signalConnectionService, source, destination, ignoreIsConnectedCheck);
            else
                return KrcVariablesMpVariablesAssistant.CanConnectKrcVariableMpVariable(signalConnectionService, destination, source, ignoreIsConnectedCheck);
        }

        /// <summary>
        /// Throws on null arguments and when the signals are not of the expected kinds; callers
        /// have already sorted the pair so this does not happen through CanConnect.
        /// </summary>
        private static bool CanConnectKrcVariableMpVariable(ISignalConnection signalService, ConnectableSignal krcVariable, ConnectableSignal mpVariable, bool ignoreIsConnectedCheck)
        {
            if (signalService == null)
                throw new ArgumentNullException("signalService");
            if (krcVariable == null)
                throw new ArgumentNullException("krcVariable");
            if (mpVariable == null)
                throw new ArgumentNullException("mpVariable");
            if (!ConnectionHelper.IsKrcVariablesSignal(krcVariable))
                throw new ArgumentException("krcVariable");
            if (!ConnectionHelper.IsProconosSignal(mpVariable))
                throw new ArgumentException("mpVariable");

            // Takes the MP variable from OriginalSignal, or from the first entry of
            // OriginalSignals when OriginalSignal is null.
            IMpVariable mpVar = (IMpVariable)(mpVariable.OriginalSignal ?? mpVariable.OriginalSignals[0]);

            // A fixed MP variable is only connectable when PddFlag is set.
            if (mpVar.IsFixed && !mpVar.PddFlag)
                return false;
            // Both connectability checks read OriginalSignal only, so a signal carried only in
            // OriginalSignals fails at the MP check.
            if (!KrcVariablesMpVariablesAssistant.IsKrcConnectable(krcVariable.OriginalSignal))
                return false;
            if (!KrcVariablesMpVariablesAssistant.IsMpConnectable(mpVariable.OriginalSignal))
                return false;
            // Unless IsConnectionValid asks to skip it, a variable that already has any connection
            // is refused, so each KRC or MP variable has at most one link.
            if (!ignoreIsConnectedCheck)
            {
                if (signalService.IsConnected(krcVariable))
                    return false;
                if (signalService.IsConnected(mpVariable))
                    return false;
            }

            // Final check that the two types match.
            return KrcVariablesMpVariablesAssistant.CanConnectKrcVariableMpVariable((IKrcVariable)krcVariable.OriginalSignal, (IMpVariable)mpVariable.OriginalSignal);
        }

        /// <summary>
        /// Type matching. If the KRC variable has an IEC data type, the MP variable must have the
        /// same one. A one-dimensional KRC array needs a one-dimensional MP array of the paired
        /// element type whose first ArrayIndices entry is equal. Example: INT with index 10 against
        /// DINT with index 10 gives true; against index 8 it gives false.
        /// </summary>
        private static bool CanConnectKrcVariableMpVariable(IKrcVariable krcVariable, IMpVariable mpVariable)
        {
            if (krcVariable.DataType != IecType.None)
                return krcVariable.DataType == mpVariable.DataType;

            if (krcVariable.IsArray)
            {
                if (krcVariable.ArrayIndices.Count != 1)
                    return false;
                switch (krcVariable.ArrayElementType)
                {
                    // Each case needs an MP array of the paired element type with exactly one
                    // dimension. Otherwise it breaks out to the false below.
                    case "BOOL":
                        if (mpVariable.IsArray && mpVariable.ArrayElementType.Equals("BOOL", StringComparison.InvariantCultureIgnoreCase) && mpVariable.ArrayIndices.Count == 1)
                            return mpVariable.ArrayIndices[0] == krcVariable.ArrayIndices[0];
                        break;
                    case "REAL":
                        if (mpVariable.IsArray && mpVariable.ArrayElementType.Equals("REAL", StringComparison.InvariantCultureIgnoreCase) && mpVariable.ArrayIndices.Count == 1)
                            return mpVariable.ArrayIndices[0] == krcVariable.ArrayIndices[0];
                        break;
                    // KRC INT is paired with MP DINT, not with INT.
                    case "INT":
                        if (mpVariable.IsArray && mpVariable.ArrayElementType.Equals("DINT", StringComparison.InvariantCultureIgnoreCase) && mpVariable.ArrayIndices.Count == 1)
                            return mpVariable.ArrayIndices[0] == krcVariable.ArrayIndices[0];
                        break;
                    default:
                        return false;
                }
                return false;
            }

            // Structure types are matched by upper-cased KRC name. AXIS pairs with plain AXIS, and
            // every other type pairs with the KRL_-prefixed MP name.
            switch (krcVariable.TypeName.ToUpperInvariant())
            {
                case "FRAME": return mpVariable.TypeName.Equals("KRL_FRAME", StringComparison.InvariantCultureIgnoreCase);
                case "POS": return mpVariable.TypeName.Equals("KRL_POS", StringComparison.InvariantCultureIgnoreCase);
                case "E3POS": return mpVariable.TypeName.Equals("KRL_E3POS", StringComparison.InvariantCultureIgnoreCase);
                case "E6POS": return mpVariable.TypeName.Equals("KRL_E6POS", StringComparison.InvariantCultureIgnoreCase);
                case "AXIS": return mpVariable.TypeName.Equals("AXIS", StringComparison.InvariantCultureIgnoreCase);
                case "E3AXIS": return mpVariable.TypeName.Equals("KRL_E3AXIS", StringComparison.InvariantCultureIgnoreCase);
                case "E6AXIS": return mpVariable.TypeName.Equals("KRL_E6AXIS", StringComparison.InvariantCultureIgnoreCase);
                default: return false;
            }
        }
        #endregion

        #region IConnectionAssistant Explicit Implementations

        /// <summary>
        /// Checks the pair at each index of the two lists, so destination must hold at least as
        /// many entries as source. Returns false at the first refused pair and true for empty
        /// lists.
        /// </summary>
        public bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
        {
            this.Init();

            for (int i = 0; i < source.Count; i++)
            {
                if (!CanConnect(this.signalConnectionService, source[i], destination[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Connects the lists pair by pair and stops at the first failure. Pairs handled earlier
        /// keep the I/O directions already set on them.
        /// </summary>
        public bool Connect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
        {
            this.Init();

            for (int i = 0; i < source.Count; i++)
            {
                // Only KRC/MP pairs count against the configured limit. Other pairs go straight to
                // the per-pair Connect.
                if (IsKrcVariableMpVariablePair(source[i], destination[i]))
                {
                    // Counts, from the service's current connection list, the connections whose
                    // ends form a KRC/MP pair; the count is taken again for every pair.
                    var connections = this.signalConnectionService.Connections.AllConnections.Count(connection => { return IsKrcVariableMpVariablePair(this.signalConnectionService, connection.From, connection.To); });

                    // Example: with a maximum of 50 and 50 such connections present, a warning
                    // naming the limit is shown and nothing more is connected.
                    if (connections >= configuration.MaximumNumberOfConnectedKrcMpVariables)
                    {
                        MessageBox.Show(String.Format(resourceService.GetString("KrcIoAdapter.MaximumKrcMpConnections"), configuration.MaximumNumberOfConnectedKrcMpVariables),
                                        resourceService.GetString("KrcIoAdapter.Warning"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                        return false;
                    }
                }

                // Runs the full CanConnect check again and then sets the I/O directions of the
                // pair.
                if (!Connect(this.signalConnectionService, source[i], destination[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resets the I/O directions of every KRC/MP pair in the lists; Disconnect ignores other
        /// pairs.
        /// </summary>
        public void Disconnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination)
        {
            this.Init();

            for (int i = 0; i < source.Count; i++)
            {
                Disconnect(source[i], destination[i]);
            }
        }

        /// <summary>
        /// KRC and Proconos signals are refused through the generic split path; a null signal or
        /// any other signal is allowed.
        /// </summary>
        public bool CanSplit(ConnectableSignal signal, IecType dataType)
        {
            if (signal == null)
                return true;

            return !(ConnectionHelper.IsKrcVariablesSignal(signal) || ConnectionHelper.IsProconosSignal(signal));
        }

        /// <summary>
        /// Reports success without changing the signal.
        /// </summary>
        public bool Split(ConnectableSignal signal, IecType dataType)
        {
            return true;
        }

        /// <summary>
        /// Refuses grouping when any signal in the list is a KRC or Proconos signal; a null list is
        /// allowed.
        /// </summary>
        public bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            if (signals == null)
                return true;

            return !(signals.Any(s => ConnectionHelper.IsKrcVariablesSignal(s) || ConnectionHelper.IsProconosSignal(s)));
        }

        /// <summary>
        /// Reports success without changing the signals.
        /// </summary>
        public bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            return true;
        }

        /// <summary>
        /// Used on an existing connection. It first fills in a missing I/O direction on one end,
        /// then checks with ignoreIsConnectedCheck set, because both ends are already connected to
        /// each other and would otherwise fail.
        /// </summary>
        public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
        {
            this.Init();
            FixIODirections(source, destination);

            return CanConnect(this.signalConnectionService, source, destination, true);
        }

        public void Save()
        {
        }
        #endregion

        #region Connect/Disconnect
        /// <summary>
        /// Non-KRC/MP pairs return true without any change. For KRC/MP pairs, CanConnect must pass
        /// first; after that the direction rules depend on which side is the source.
        /// </summary>
        private static bool Connect(ISignalConnection signalConnectionService, ConnectableSignal source, ConnectableSignal destination)
        {
            if (!CanConnect(signalConnectionService, source, destination))
            {
                return false;
            }

            if (ConnectionHelper.IsProconosSignal(source) && ConnectionHelper.IsKrcVariablesSignal(destination))
                return Connect((IMpVariable)source.OriginalSignal, (IKrcVariable)destination.OriginalSignal);
            if (ConnectionHelper.IsKrcVariablesSignal(source) && ConnectionHelper.IsProconosSignal(destination))
                return Connect((IKrcVariable)source.OriginalSignal, (IMpVariable)destination.OriginalSignal);

            return true;
        }

        /// <summary>
        /// Link drawn from MP to KRC. A read-only KRC variable becomes the output and the MP
        /// variable the input; otherwise the drawn direction is used, so MP is Out and KRC is In.
        /// </summary>
        private static bool Connect(IMpVariable source, IKrcVariable destination)
        {
            if (destination.IsReadOnly)
            {
                source.SetIODirection(IOType.In, false);
                destination.SetIODirection(IOType.Out, false);
            }
            else
            {
                source.SetIODirection(IOType.Out, false);
                destination.SetIODirection(IOType.In, false);
            }
            return true;
        }

        /// <summary>
        /// Link drawn from KRC to MP: KRC is always Out and MP In, read-only or not.
        /// </summary>
        private static bool Connect(IKrcVariable source, IMpVariable destination)
        {
            source.SetIODirection(IOType.Out, false);
            destination.SetIODirection(IOType.In, false);
            return true;
        }

        /// <summary>
        /// Finds which end is the KRC variable and forwards it; other pairs are left untouched.
        /// </summary>
        private static void Disconnect(ConnectableSignal source, ConnectableSignal destination)
        {
            if (ConnectionHelper.IsProconosSignal(source) && ConnectionHelper.IsKrcVariablesSignal(destination))
                Disconnect((IKrcVariable)destination.OriginalSignal, (IMpVariable)source.OriginalSignal);
            else if (ConnectionHelper.IsKrcVariablesSignal(source) && ConnectionHelper.IsProconosSignal(destination))
                Disconnect((IKrcVariable)source.OriginalSignal, (IMpVariable)destination.OriginalSignal);
        }

        /// <summary>
        /// Resets directions after unlinking. A read-only KRC variable goes back to Out and a
        /// writable one to None; the MP variable always goes to None.
        /// </summary>
        private static void Disconnect(IKrcVariable krc, IMpVariable mp)
        {
            if (krc.IsReadOnly)
                krc.SetIODirection(IOType.Out, false);
            else
                krc.SetIODirection(IOType.None, false);
            mp.SetIODirection(IOType.None, false);
        }
        #endregion

        #region I/O-Direction
        /// <summary>
        /// Sets the direction on the KRC or MP variable behind the signal; any other signal is left
        /// unchanged.
        /// </summary>
        private static void SetIODirection(ConnectableSignal signal, IOType direction)
        {
            if (ConnectionHelper.IsKrcVariablesSignal(signal))
                ((IKrcVariable)signal.OriginalSignal).SetIODirection(direction, false);
            else if (ConnectionHelper.IsProconosSignal(signal))
                ((IMpVariable)signal.OriginalSignal).SetIODirection(direction, false);
        }

        /// <summary>
        /// Swaps In and Out; any other value, such as None or Group, is returned unchanged.
        /// </summary>
        private static IOType InvertIOType(IOType type)
        {
            switch (type)
            {
                case IOType.In:
                    return IOType.Out;
                case IOType.Out:
                    return IOType.In;
                default:
                    return type;
            }
        }

        /// <summary>
        /// Completes a half-set direction on a KRC/MP connection. When exactly one end has a real
        /// direction (neither None nor Group), the other end gets the opposite one. Example: source
        /// Out and destination None gives destination In. When both ends are set or both unset,
        /// nothing changes.
        /// </summary>
        private void FixIODirections(ConnectableSignal source, ConnectableSignal destination)
        {
            if (!IsKrcVariableMpVariablePair(source, destination))
                return;

            // Acts only when the source is connected to this destination and to nothing else.
            IList<ConnectableSignal> connectedSignals = this.signalConnectionService.GetConnectedSignals(source);
            // The OriginalSignal objects are compared by reference.
            if (connectedSignals.Count != 1 || connectedSignals[0].OriginalSignal != destination.OriginalSignal)
                return;

            if (source.IOType != IOType.None && source.IOType != IOType.Group)
            {
                if (destination.IOType == IOType.None || destination.IOType == IOType.Group)
                {
                    SetIODirection(destination, InvertIOType(source.IOType));
                    return;
                }
            }

            if (destination.IOType != IOType.None && destination.IOType != IOType.Group)
            {
                if (source.IOType == IOType.None || source.IOType == IOType.Group)
                {
                    SetIODirection(source, InvertIOType(destination.IOType));
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Resolves each missing service through GetService and throws ServiceNotFoundException for
        /// every required one still missing. The configuration is read under a fixed key and must
        /// be a KrcIoAdapterConfiguration; otherwise an InvalidOperationException is thrown. The
        /// mediator is optional and may stay null.
        /// </summary>
        private void Init()
        {
            if (this.isInit)
                return;

            if (this.resourceService == null)
                this.resourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));
            if (this.resourceService == null)
                throw new ServiceNotFoundException("ICommonResourceService2");

            if (this.uiFramework == null)
                this.uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
            if (this.uiFramework == null)
                throw new ServiceNotFoundException("IUIFramework2");

            if (this.signalConnectionService == null)
                this.signalConnectionService = (ISignalConnection)GetService(typeof(ISignalConnection));
            if (this.signalConnectionService == null)
                throw new ServiceNotFoundException("ISignalConnection");

            if (this.signalViewControlService == null)
                this.signalViewControlService = (ISignalViewControlService)GetService(typeof(ISignalViewControlService));
            if (this.signalViewControlService == null)
                throw new ServiceNotFoundException("ISignalViewControlService");

            if (this.commandManager == null)
                this.commandManager = (ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager));
            if (this.commandManager == null)
                throw new ServiceNotFoundException("ISyritiaCommandManager");

            // A configuration given to the constructor is used as is; only a missing one is read
            // from the configuration service.
            if (this.configuration == null)
            {
                ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService));
                if (configurationService == null)
                    throw new ServiceNotFoundException("ISyritiaConfigurationService");

                object kwmgr = configurationService.ReadConfiguration("BelneVel.SignalConnection.KrcIoAdapter.Configuration");
                if (kwmgr == null)
                    throw new InvalidOperationException("Configuration BelneVel.SignalConnection.KrcIoAdapter.Configuration not found.");

                this.configuration = kwmgr as KrcIoAdapterConfiguration;
                if (this.configuration == null)
                    throw new InvalidOperationException("Configuration BelneVel.SignalConnection.KrcIoAdapter.Configuration has invalid format.");
            }

            if (this.mpMediator == null)
                this.mpMediator = (IMpMediator)GetService(typeof(IMpMediator));

            this.isInit = false;
        }

        /// <summary>
        /// Returns the selected signals of whichever side has focus, or null when neither the left
        /// nor the right control is focused. Every caller checks for null.
        /// </summary>
        private IEnumerable<ConnectableSignal> GetVariablesList()
        {
            switch (this.signalViewControlService.FocusedConnectionControl)
            {
                case ConnectionControlEnum.Left:
                    return this.signalViewControlService.SelectedSignalsLeft;
                case ConnectionControlEnum.Right:
                    return this.signalViewControlService.SelectedSignalsRight;
            }

            return null;
        }

        #region Switch IO-Direction Command
        /// <summary>
        /// The menu entry shows when at least one selected connection in the detailed view is a
        /// KRC/MP pair.
        /// </summary>
        private bool IsSwitchIODirectionVisible()
        {
            foreach (ConnectedItem connectedItem in this.signalViewControlService.SelectedConnectionsDetailedView)
            {
                if (IsKrcVariableMpVariablePair(connectedItem.ItemSource, connectedItem.ItemDestination))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Enabled when at least one selected KRC/MP connection has a writable KRC variable;
        /// SwitchIODirection skips read-only ones, so those alone leave the command disabled.
        /// </summary>
        private CommandStates GetSwitchIODirectionState()
        {
            foreach (ConnectedItem connectedItem in this.signalViewControlService.SelectedConnectionsDetailedView)
            {
                if (IsKrcVariableMpVariablePair(connectedItem.ItemSource, connectedItem.ItemDestination))
                {
                    // The KRC end may be either the source or the destination of the connection.
                    IKrcVariable krc;
                    if (ConnectionHelper.IsKrcVariablesSignal(connectedItem.ItemSource))
                        krc = (IKrcVariable)connectedItem.ItemSource.OriginalSignal;
                    else
                        krc = (IKrcVariable)connectedItem.ItemDestination.OriginalSignal;
                    if (!krc.IsReadOnly)
                        return CommandStates.Enabled;
                }
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Toggles each selected KRC/MP connection whose KRC variable is writable. If MP is In, MP
        /// becomes Out and KRC In; in every other case MP becomes In and KRC Out. It relies on
        /// services that Init resolved when Commands was read.
        /// </summary>
        private void SwitchIODirection()
        {
            foreach (ConnectedItem connectedItem in this.signalViewControlService.SelectedConnectionsDetailedView)
            {
                if (IsKrcVariableMpVariablePair(connectedItem.ItemSource, connectedItem.ItemDestination))
                {
                    IKrcVariable krc;
                    IMpVariable mp;
                    if (ConnectionHelper.IsKrcVariablesSignal(connectedItem.ItemSource))
                    {
                        krc = (IKrcVariable)connectedItem.ItemSource.OriginalSignal;
                        mp = (IMpVariable)connectedItem.ItemDestination.OriginalSignal;
                    }
                    else
                    {
                        mp = (IMpVariable)connectedItem.ItemSource.OriginalSignal;
                        krc = (IKrcVariable)connectedItem.ItemDestination.OriginalSignal;
                    }

                    if (!krc.IsReadOnly)
                    {
                        // Only the MP direction decides the new state; the current KRC direction
                        // is not read.
                        if (mp.IOType == IOType.In)
                        {
                            mp.SetIODirection(IOType.Out, true);
                            krc.SetIODirection(IOType.In, true);
                        }
                        else
                        {
                            mp.SetIODirection(IOType.In, true);
                            krc.SetIODirection(IOType.Out, true);
                        }
                    }
                }
            }
        }
        #endregion

        #region Jump To KRC-Variable Command
        /// <summary>
        /// Shows the menu entry when the focused selection contains any KRC variable signal.
        /// </summary>
        private bool IsJumpToKrcVariableVisible()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables != null)
            {
                return variables.Any(i => ConnectionHelper.IsKrcVariablesSignal(i));
            }

            return false;
        }

        /// <summary>
        /// Enabled only when exactly one KRC variable is selected and its FileName does not start
        /// with "operate" or "$operate", ignoring case.
        /// </summary>
        private CommandStates GetJumpToKrcVariableState()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables == null)
            {
                return CommandStates.None;
            }

            var KrcVariables = variables.Where(i => ConnectionHelper.IsKrcVariablesSignal(i)).ToList();

            if (KrcVariables != null && KrcVariables.Count == 1)
            {
                IKrcVariable krcVar = (IKrcVariable)KrcVariables[0].OriginalSignal;
                if (krcVar != null
                        && !krcVar.FileName.StartsWith("operate", StringComparison.InvariantCultureIgnoreCase)
                            && !krcVar.FileName.StartsWith("$operate", StringComparison.InvariantCultureIgnoreCase))
                    return CommandStates.Enabled;
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Jumps to the first KRC variable in the focused selection through its JumpUri; with no
        /// selection or no KRC variable it does nothing.
        /// </summary>
        private void JumpToKrcVariable()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables == null)
            {
                return;
            }

            ConnectableSignal connectable = variables.FirstOrDefault(i => ConnectionHelper.IsKrcVariablesSignal(i));

            if (connectable == null)
            {
                return;
            }

            IKrcVariable krcVariable = (IKrcVariable)connectable.OriginalSignal;

            this.uiFramework.Jump(krcVariable.JumpUri, krcVariable);
        }
        #endregion

        #region CustomSplit/CustomUnsplit Command

        /// <summary>
        /// Groups the selection by SignalProviderSystemName. The command is enabled when any
        /// group's provider implements ISignalSplitter and reports one of that group's signals as
        /// splittable.
        /// </summary>
        private CommandStates GetCustomSplitState()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables != null)
            {
                var signalProviders = variables.GroupBy(c => c.SignalProviderSystemName);
                foreach (var group in signalProviders)
                {
                    var splitter = this.signalConnectionService.GetSignalProvider(group.Key) as ISignalSplitter;

                    if (splitter != null && group.Any(c => splitter.IsSignalSplittable(c.OriginalSignal)))
                        return CommandStates.Enabled;
                }
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Splits every selected signal that its provider reports as splittable. A connected signal
        /// first asks for confirmation: Yes removes its connections before the split, and No ends
        /// the whole command, so signals handled earlier stay split.
        /// </summary>
        private void CustomSplit()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables != null)
            {
                var signalProviders = variables.GroupBy(c => c.SignalProviderSystemName);
                foreach (var group in signalProviders)
                {
                    var splitter = this.signalConnectionService.GetSignalProvider(group.Key) as ISignalSplitter;

                    if (splitter != null)
                    {
                        foreach (var sourceSignal in group)
                        {
                            if (splitter.IsSignalSplittable(sourceSignal.OriginalSignal))
                            {
                                // Connections are removed before Split so no link remains on the
                                // signal being split.
                                IList<IConnection> connections = this.signalConnectionService.Connections.GetConnections(sourceSignal);

                                if (connections.Count > 0)
                                {
                                    if (MessageBox.Show(String.Format(resourceService.GetString("KrcIoAdapter.SignalConnectedWarning"), sourceSignal.DisplayName),
                                                        resourceService.GetString("KrcIoAdapter.Warning"),
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                                        return;

                                    this.signalConnectionService.Disconnect(connections);
                                }

                                splitter.Split(sourceSignal.OriginalSignal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled when any group's ISignalSplitter reports one of the selected signals as already
        /// split.
        /// </summary>
        private CommandStates GetCustomUnsplitState()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables != null)
            {
                var signalProviders = variables.GroupBy(c => c.SignalProviderSystemName);
                foreach (var group in signalProviders)
                {
                    var splitter = this.signalConnectionService.GetSignalProvider(group.Key) as ISignalSplitter;

                    if (splitter != null && group.Any(c => splitter.IsSplittedSignal(c.OriginalSignal)))
                        return CommandStates.Enabled;
                }
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Unsplits the first selected signal that its provider reports as split, then returns, so
        /// one signal is handled per run. If any of its parts are connected, the user must confirm;
        /// No leaves everything unchanged.
        /// </summary>
        private void CustomUnsplit()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();

            if (variables != null)
            {
                var signalProviders = variables.GroupBy(c => c.SignalProviderSystemName);
                foreach (var group in signalProviders)
                {
                    var splitter = this.signalConnectionService.GetSignalProvider(group.Key) as ISignalSplitter;

                    if (splitter != null)
                    {
                        foreach (var sourceSignal in group)
                        {
                            if ((splitter).IsSplittedSignal(sourceSignal.OriginalSignal))
                            {
                                // Maps each split part to its connectable signal by full name and
                                // provider, and keeps only the parts that currently have
                                // connections.
                                var splitSignals = splitter.GetSplitParts(sourceSignal.OriginalSignal)
                                     .Select(s => this.signalConnectionService.GetConnectableSignal(s.FullName, s.SignalProviderSystemName))
                                     .ToList()
                                     .Where(s => this.signalConnectionService.Connections.GetConnections(s).Count > 0)
                                     .ToList();

                                if (splitSignals.Count > 0)
                                {
                                    DialogResult dialogResult;

                                    // One connected part gets a message naming it; several get a
                                    // message with their count.
                                    if (splitSignals.Count == 1)
                                        dialogResult = MessageBox.Show(String.Format(resourceService.GetString("KrcIoAdapter.SignalConnectedWarning"), splitSignals[0].DisplayName),
                                                            resourceService.GetString("KrcIoAdapter.Warning"),
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Warning);
                                    else
                                        dialogResult = MessageBox.Show(String.Format(resourceService.GetString("KrcIoAdapter.MultipleUnsplitWarning"), splitSignals.Count),
                                                            resourceService.GetString("KrcIoAdapter.Warning"),
                                                            MessageBoxButtons.YesNo,
                                                            MessageBoxIcon.Warning);

                                    if (dialogResult == System.Windows.Forms.DialogResult.No)
                                        return;

                                    // All connections of the connected parts are removed before
                                    // Unsplit.
                                    foreach (var splitSignal in splitSignals)
                                    {
                                        this.signalConnectionService.Disconnect(this.signalConnectionService.Connections.GetConnections(splitSignal));
                                    }
                                }

                                splitter.Unsplit(sourceSignal.OriginalSignal);
                                return;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Activate Connectionmode Command

        /// <summary>
        /// Visible only when a Proconos signal is selected and the project is in Segment connection
        /// mode, so it offers the switch to MpVariable mode. A null mediator keeps it hidden.
        /// </summary>
        private bool IsActivateVariablesConnectionsVisible()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();
            bool variableSelected = false;

            if (variables != null)
            {
                variableSelected = variables.Any(i => ConnectionHelper.IsProconosSignal(i));
            }

            bool inSegmentMode = mpMediator != null && mpMediator.ProjectSettings.ConnectionMode == MpConnectionMode.Segment;

            return variableSelected && inSegmentMode;
        }

        /// <summary>
        /// The state follows the visibility: Enabled when visible, otherwise None.
        /// </summary>
        private CommandStates GetActivateVariablesConnectionsState()
        {
            if (!this.IsActivateVariablesConnectionsVisible())
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Switches the project to MpVariable connection mode; without a mediator it does nothing.
        /// </summary>
        private void ActivateVariablesConnections()
        {
            if (mpMediator == null)
            {
                return;
            }

            mpMediator.ActivateConnectionMode(MpConnectionMode.MpVariable);
        }

        /// <summary>
        /// Mirror of IsActivateVariablesConnectionsVisible: needs a selected Proconos signal and
        /// the MpVariable mode, and offers the switch back to Segment mode.
        /// </summary>
        private bool IsActivateSegmentConnectionsVisible()
        {
            IEnumerable<ConnectableSignal> variables = this.GetVariablesList();
            bool variableSelected = false;

            if (variables != null)
            {
                variableSelected = variables.Any(i => ConnectionHelper.IsProconosSignal(i));
            }

            bool inVariablesMode = mpMediator != null && mpMediator.ProjectSettings.ConnectionMode == MpConnectionMode.MpVariable;

            return variableSelected && inVariablesMode;
        }

        /// <summary>
        /// Enabled exactly when the menu entry is visible.
        /// </summary>
        private CommandStates GetActivateSegmentConnectionsState()
        {
            if (!this.IsActivateSegmentConnectionsVisible())
            {
                return CommandStates.None;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Switches the project to Segment connection mode; without a mediator it does nothing.
        /// </summary>
        private void ActivateSegmentConnections()
        {
            if (mpMediator == null)
            {
                return;
            }

            mpMediator.ActivateConnectionMode(MpConnectionMode.Segment);
        }
        #endregion
    }
}
