/*
 * Presents a component's simulation configuration to a property editor as a set of property
 * descriptors whose getters and setters read and write the ISimulationConfiguration directly. The
 * constructor builds every descriptor and subscribes to change events from the configuration, the
 * simulation control and the online connection manager. It ends by working out which properties
 * are visible for the current motion execution type. Configuration changes re-raise the descriptor
 * values, and a running or paused simulation locks the online and motion settings. Connector state
 * changes are marshalled to the dispatcher thread before the read-only connection fields refresh,
 * and the submit descriptors keep their choice lists mutually exclusive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using BelneVel.KrlController.Core;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Services;
using LanviTix.Programming.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using TelveVo.Create3D;

namespace LanviTix.Programming.PropertyEditor.ViewModels
{
  public class SimulationConfigurationWrapper : IPropertyProvider, INamed, IDisposable
  {
    readonly PropertyDescriptor<bool> motionExecutionLogProperty;
    readonly PropertyDescriptor<MotionExecutionType> motionExecutionProperty;
    readonly PropertyDescriptor<bool> printMethodCallsProperty;
    readonly IProgramManager programManager;
    readonly PropertyDescriptor<string> programModuleNameProperty;
    readonly PropertyDescriptor<StepMode> programStepModeProperty;
    readonly PropertyDescriptor<LanviTix.ProgrammingCore.Execution.ProgramEndMode> programEndModeProperty;
    readonly PropertyDescriptor<string> rcsVersionProperty;
    readonly PropertyDescriptor<string> robotDataFolderProperty;
    readonly ISimulationControl simulationControl;
    /// <summary>
    /// One descriptor per InterpreterType value except KRL, in enum order;
    /// UpdatePropertyVisibility, OnPropertyChanged and UpdateSubmits iterate this list.
    /// </summary>
    readonly List<PropertyDescriptor<string>> submitsProperties;
    readonly PropertyDescriptor<bool> useRobotDataGenerationProperty;
    PropertyDescriptor<string> connectionStateProperty;
    PropertyDescriptor<string> connectionTypeProperty;
    /// <summary>
    /// The connection handler whose StateChanged event is currently subscribed;
    /// ReloadControllerConnector swaps it so at most one handler is hooked at a time, and it stays
    /// null when there is no connection manager.
    /// </summary>
    IOnlineConnectionHandler currentControllerConnector;
    bool disposed;
    PropertyDescriptor<string> onlineAddressProperty;
    PropertyDescriptor<OnlineConnectionMode> onlineConnectionModeProperty;
    PropertyDescriptor<SimulationMode> onlineSimulationModeProperty;

    /// <summary>
    /// Captured once, when the type is initialised, so it is the dispatcher of whichever thread
    /// first touches this class; FireControllerConnectorChanged marshals back onto it.
    /// </summary>
    private static readonly Dispatcher CurrentDispatcher = Dispatcher.CurrentDispatcher;

    public SimulationConfigurationWrapper(ISimulationConfiguration simulationConfiguration,
                                          IControllerSelectionDialog controllerSelection,
                                          IOnlineConnectionManager onlineConnectionManager)
    {
      ControllerSelection = controllerSelection;
      OnlineConnectionManager = onlineConnectionManager;
      SimulationConfiguration = simulationConfiguration;

      // Runs before CreateOnlineProperties, so the connection descriptors are still null here;
      // FireControllerConnectorChanged tolerates that with null-conditional calls.
      ReloadControllerConnector();
      if (OnlineConnectionManager != null)
      {
        OnlineConnectionManager.ConnectionsChanged += OnOnlineConnectionsChanged;
      }

      // programManager must be assigned before CreateSubmitProperties and before the program lists
      // are enumerated, since both query it for the available programs.
      programManager = Caliburn.Micro.IoC.Get<IProgramManagerProvider>().GetProgramManager(SimulationConfiguration.Component);
      simulationControl = Caliburn.Micro.IoC.Get<ISimulationControl>();
      simulationControl.SimulationStateChanged += OnSimulationStateChanged;

      // A weak subscription, so the configuration's PropertyChanged event does not by itself keep
      // this wrapper alive.
      WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.AddHandler(
        simulationConfiguration, "PropertyChanged", OnPropertyChanged);


      motionExecutionProperty = PropertySetup
                                .For("MotionExecution",
                                     () => SimulationConfiguration.MotionExecution,
                                     v => SimulationConfiguration.MotionExecution = v)
                                .WithDisplayName(Resources.MotionExecutionType)
                                .WithCategory(Resources.MotionExecutionCategory)
                                .SetAllowedValues(GetAllowedValuesMotionExecution())
                                .OnPropertyValueChanged(UpdatePropertyVisibility);


      CreateOnlineProperties();


      rcsVersionProperty = PropertySetup
                           .For("RcsVersion",
                                () => SimulationConfiguration.RcsVersion,
                                v => SimulationConfiguration.RcsVersion = v)
                           .WithDisplayName(Resources.RcsVersion)
                           .WithCategory(Resources.MotionExecutionCategory)
                           .SetAllowedValues(GetAllowedValuesRcsVersion());

      printMethodCallsProperty = PropertySetup
                 .For("PrintMethodCalls",
                      () => SimulationConfiguration.PrintMethodCalls,
                      v => SimulationConfiguration.PrintMethodCalls = v)
                 .WithDisplayName(Resources.PrintRcsMethodCalls)
                 .WithCategory(Resources.MotionExecutionCategory);


      useRobotDataGenerationProperty = PropertySetup
                                      .For("UseRobotDataGeneration",
                                           () => SimulationConfiguration.UseRobotDataGeneration,
                                           v => SimulationConfiguration.UseRobotDataGeneration = v)
                                      .WithDisplayName(Resources.UseRobotDataGeneration)
                                      .WithDescription(Resources.UseRobotDataGenerationDescription)
                                      .WithCategory(Resources.MotionExecutionCategory)
                                      .OnPropertyValueChanged(UpdatePropertyVisibility);


      robotDataFolderProperty = PropertySetup
                               .For("RobotDataFolder",
                                    GetRobotDataFolder,
                                    SetRobotDataFolder)
                               .WithDisplayName(Resources.RobotDataFolder)
                               .WithDescription(Resources.RobotDataFolderDescription)
                               .WithCategory(Resources.MotionExecutionCategory)
                               .AddValidation(ValidateValidUri)
                               .UseSelectionBox(OnSelectRobotDataFolder);


      programModuleNameProperty = PropertySetup
                                 .For("ProgramModuleName",
                                      () => SimulationConfiguration.ProgramModuleName,
                                      v => SimulationConfiguration.ProgramModuleName = v)
                                 .WithDisplayName(Resources.ProgramExecuteType)
                                 .WithCategory(Resources.ProgramExecuteCategory)
                                 .SetAllowedValues(GetAllowedProgramValues())
                                 .OnPropertyValueChanged(UpdatePropertyVisibility);


      programStepModeProperty = PropertySetup
                               .For("ProgramStepMode",
                                    () => SimulationConfiguration.ProgramStepMode,
                                    v => SimulationConfiguration.ProgramStepMode = v)
                               .WithDisplayName(Resources.ProgramStepMode)
                               .WithCategory(Resources.ProgramExecuteCategory)
                               .SetAllowedValues(GetAllowedProgramStepModeValues());

      programEndModeProperty = PropertySetup
                               .For("ProgramEndMode",
                                    () => SimulationConfiguration.ProgramEndMode,
                                    v => SimulationConfiguration.ProgramEndMode = v)
                               .WithDisplayName(Resources.ProgramEndMode)
                               .WithCategory(Resources.ProgramExecuteCategory)
                               .SetAllowedValues(GetAllowedProgramEndModeValues());

      submitsProperties = CreateSubmitProperties();


      motionExecutionLogProperty = PropertySetup
                                  .For("MotionExecutionLog",
                                       () => SimulationConfiguration.MotionExecutionLog,
                                       v => SimulationConfiguration.MotionExecutionLog = v)
                                  .WithDisplayName(Resources.MotionExecutionLog)
                                  .WithCategory(Resources.MotionExecutionCategory);

      // Sets the initial visibility from the current configuration; after this it is re-run only
      // by the value-changed callbacks on motion execution, robot data generation and program
      // module name.
      UpdatePropertyVisibility();
    }

    IControllerSelectionDialog ControllerSelection { get; }
    IOnlineConnectionManager OnlineConnectionManager { get; }
    ISimulationConfiguration SimulationConfiguration { get; }

    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Detaches the connection manager, connector and configuration handlers once; later calls find
    /// disposed set and do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          if (OnlineConnectionManager != null)
          {
            OnlineConnectionManager.ConnectionsChanged -= OnOnlineConnectionsChanged;
          }
          if (currentControllerConnector != null)
          {
            currentControllerConnector.StateChanged -= OnControllerConnectorChanged;
          }
          WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.RemoveHandler(
            SimulationConfiguration, "PropertyChanged", OnPropertyChanged);
        }
      }
      disposed = true;
    }

    public string Name
    {
      // The displayed name always comes from the configured component.
      get { return SimulationConfiguration.Component.Name; }
      // The name is read-only from the editor's side; any attempt to set it throws.
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Yields the descriptors in this fixed sequence, with the submit descriptors last in enum
    /// order; hidden descriptors are still yielded, because visibility is set on each descriptor.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield return motionExecutionProperty;
      yield return onlineAddressProperty;
      yield return onlineConnectionModeProperty;
      yield return connectionStateProperty;
      yield return connectionTypeProperty;
      yield return rcsVersionProperty;
      yield return printMethodCallsProperty;
      yield return useRobotDataGenerationProperty;
      yield return robotDataFolderProperty;

      yield return programModuleNameProperty;
      yield return programEndModeProperty;
      yield return programStepModeProperty;

      yield return onlineSimulationModeProperty;
      foreach (PropertyDescriptor<string> submitsProperty in submitsProperties)
      {
        yield return submitsProperty;
      }
    }

    static IEnumerable<AllowedValue> GetAllowedOnlineConnectionModes()
    {
      return new[]
             {
               new AllowedValue(OnlineConnectionMode.ViewOnly,
                                Resources.OnlineConnectionModeViewOnly,
                                Resources.OnlineConnectionModeViewOnlyDescription),
               new AllowedValue(OnlineConnectionMode.Synchronizing,
                                Resources.OnlineConnectionModeSynchronizing,
                                Resources.OnlineConnectionModeSynchronizingDescription)
             };
    }

    static IEnumerable<AllowedValue> GetAllowedOnlineSimulationModes()
    {
      yield return new AllowedValue(SimulationMode.DebugMode,
                                    Resources.SimulationModeDebug,
                                    Resources.SimulationModeDebugDescription);
      yield return new AllowedValue(SimulationMode.AttachToController,
                                    Resources.SimulationModeAttachToController,
                                    Resources.SimulationModeAttachDescription);
      yield return new AllowedValue(SimulationMode.Rcs,
                                    Resources.SimulationModeRcs,
                                    Resources.SimulationModeRcsDescription);
    }

    static IEnumerable<AllowedValue> GetAllowedValuesMotionExecution()
    {
      yield return new AllowedValue(MotionExecutionType.Controller,
                                    Resources.MotionExecutionController,
                                    Resources.MotionExecutionControllerDescription);
      yield return new AllowedValue(MotionExecutionType.Rcs,
                                    Resources.MotionExecutionRCS,
                                    Resources.MotionExecutionRCSDescription);
      yield return new AllowedValue(MotionExecutionType.Integrated,
                                    Resources.MotionExecutionIntegrated,
                                    Resources.MotionExecutionIntegratedDescription);
    }

    /// <summary>
    /// Returns null when the text parses as an absolute URI and the localized error text otherwise.
    /// A null value, a non-string argument or a relative path such as "data\robot" all throw inside
    /// the try and produce the error text.
    /// </summary>
    static string ValidateValidUri(object arg)
    {
      try
      {
        // ReSharper disable once ObjectCreationAsStatement
        new Uri((string) arg);
        return null;
      }
      catch (Exception)
      {
        return Resources.InvalidInputFormat;
      }
    }



    void CreateOnlineProperties()
    {
      // The editor shows only the host name; on write, surrounding whitespace is trimmed before
      // the text is turned into an online address.
      onlineAddressProperty = PropertySetup
                              .For("OnlineAddress",
                                   () => SimulationConfiguration.OnlineAddress.GetHostName(),
                                   v => SimulationConfiguration.OnlineAddress = v.Trim().CreateOnlineAddress())
                              .WithDisplayName(Resources.OnlineAddress)
                              .WithCategory(Resources.OnlineCategory)
                              .UseSelectionBox(OnSelectAddressClick);

      onlineConnectionModeProperty = PropertySetup
                                     .For("OnlineConnectionMode",
                                          () => SimulationConfiguration.OnlineConnectionMode,
                                          v => SimulationConfiguration.OnlineConnectionMode = v)
                                     .WithDisplayName(Resources.OnlineConnectionMode)
                                     .WithCategory(Resources.OnlineCategory)
                                     .SetAllowedValues(GetAllowedOnlineConnectionModes());

      // Read-only and backed only by a getter; its text is derived from the current connector's
      // state by LocateConnectionStates.
      connectionStateProperty = PropertySetup
                                .For("ConnectionState",
                                     LocateConnectionStates)
                                .WithDisplayName(Resources.StatusCaption)
                                .WithCategory(Resources.OnlineCategory)
                                .SetReadOnly();

      connectionTypeProperty = PropertySetup
                               .For("ConnectionType",
                                    GetConnectorType)
                               .WithDisplayName(Resources.ConnectionType)
                               .WithCategory(Resources.OnlineCategory)
                               .SetReadOnly();

      onlineSimulationModeProperty = PropertySetup
                                     .For("OnlineSimulationMode",
                                          () => SimulationConfiguration.OnlineSimulationMode,
                                          v => SimulationConfiguration.OnlineSimulationMode = v)
                                     .WithDisplayName(Resources.OnlineSimulationMode)
                                     .WithCategory(Resources.ProgramExecuteCategory)
                                     .SetAllowedValues(GetAllowedOnlineSimulationModes());
    }

    /// <summary>
    /// Builds one submit descriptor per non-KRL interpreter. All of them share one snapshot of
    /// submit programs that have a KRL source file, sorted by name.
    /// </summary>
    List<PropertyDescriptor<string>> CreateSubmitProperties()
    {
      List<PropertyDescriptor<string>> ret = new List<PropertyDescriptor<string>>();
      var availableSubmits = programManager.GetAllPrograms()
                                           .Where(p => p.ProgramType == ProgramType.Submit &&
                                                      p.KrlSourceFile != null)
                                           .OrderBy(p => p.Name)
                                           .ToArray();
      foreach (InterpreterType interpreterType in Enum.GetValues(typeof (InterpreterType)))
      {
        // KRL is skipped, so no submit descriptor is created for it.
        if (interpreterType == InterpreterType.KRL) continue;
        int interpreter = (int) interpreterType;
        // The foreach variable is fresh on each iteration, so every getter and setter lambda
        // captures its own interpreter type. An interpreter whose enum value is 2 gets the name
        // "Submit2", and that number is also substituted into the display name.
        PropertyDescriptor<string> descriptor = PropertySetup
                                                .For(string.Format("Submit{0}",
                                                                   interpreter),
                                                     () => GetSubmitValue(interpreterType),
                                                     v => SetSubmitValue(interpreterType, v))
                                                .WithDisplayName(string.Format(
                                                  Resources.SubmitN, interpreter))
                                                .WithCategory(Resources.SubmitsCategory)
                                                .WithTag(interpreterType)
                                                .SetAllowedValues(GetAllowedSubmitValues(interpreterType, availableSubmits))
                                                .OnPropertyValueChanged(UpdateSubmits);
        ret.Add(descriptor);
      }
      return ret;
    }


    /// <summary>
    /// Connector StateChanged events may arrive on another thread. In that case the method
    /// re-queues itself on the captured dispatcher and returns, and the queued call then passes
    /// CheckAccess and raises the changes on the dispatcher thread.
    /// </summary>
    void FireControllerConnectorChanged()
    {
      if (!CurrentDispatcher.CheckAccess())
      {
        CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal,
                                      FireControllerConnectorChanged);
        return;
      }
      // Null-conditional because the first call comes from the constructor before the connection
      // descriptors exist.
      connectionStateProperty?.RaiseValueChanged();
      connectionTypeProperty?.RaiseValueChanged();
    }

    IEnumerable<AllowedValue> GetAllowedProgramStepModeValues()
    {
      yield return new AllowedValue(StepMode.Go, Resources.ProgramStepModeGo);
      yield return new AllowedValue(StepMode.MotionStepping, Resources.ProgramStepModeMotion);
      yield return new AllowedValue(StepMode.SingleStepping, Resources.ProgramStepModeSingleStep);
    }

    IEnumerable<AllowedValue> GetAllowedProgramEndModeValues()
    {
      yield return new AllowedValue(LanviTix.ProgrammingCore.Execution.ProgramEndMode.StopSubmits, Resources.ProgramEndModeStopSubmits);
      yield return new AllowedValue(LanviTix.ProgrammingCore.Execution.ProgramEndMode.ContinueSubmits, Resources.ProgramEndModeContinueSubmits);
    }

    IEnumerable<AllowedValue> GetAllowedProgramValues()
    {
      // The empty string is the "none" entry and is always offered first.
      yield return new AllowedValue(string.Empty, Resources.ProgramExecuteTypeNone);
      // filter out duplicate program names
      HashSet<string> handled = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      // Only non-submit programs that have a KRL source file are offered. Names are compared
      // case-insensitively after sorting, so of "Main" and "MAIN" only the first in sort order is
      // listed.
      foreach (IManagedProgram program in programManager.GetAllPrograms().Where(p => p.ProgramType != ProgramType.Submit && p.KrlSourceFile != null).OrderBy(p => p.Name))
      {
        if (handled.Contains(program.Name)) continue;
        handled.Add(program.Name);
        yield return new AllowedValue(program.Name, program.Name);
      }
    }

    /// <summary>
    /// Lazy sequence: the empty choice first, then the available submits minus any name already
    /// chosen by another interpreter, compared case-insensitively. If another interpreter holds
    /// "sps" and the snapshot holds "SPS" and "cell", this yields "" and "cell".
    /// </summary>
    IEnumerable<AllowedValue> GetAllowedSubmitValues(InterpreterType interpreterType, IManagedProgram[] availableSubmits)
    {
      yield return new AllowedValue(string.Empty, string.Empty);
      // filter out duplicate program names
      HashSet<string> handled = new HashSet<string>(GetOtherSelectedSubmits(interpreterType), StringComparer.InvariantCultureIgnoreCase);
      foreach (var program in availableSubmits)
      {
        if (handled.Contains(program.Name)) continue;
        handled.Add(program.Name);
        yield return new AllowedValue(program.Name, program.Name);
      }
    }

    IEnumerable<AllowedValue> GetAllowedValuesRcsVersion()
    {
      // Each supported version string serves as both stored value and display text.
      return SimulationConfiguration.GetSupportedRcsVersions().Select(v => new AllowedValue(v, v));
    }

    string GetConnectorType()
    {
      // Empty when no connection handler is attached.
      return currentControllerConnector?.InterfaceType ?? string.Empty;
    }

    /// <summary>
    /// Yields the non-empty submit module names selected for every interpreter except the given
    /// one, so a descriptor never hides its own current selection.
    /// </summary>
    IEnumerable<string> GetOtherSelectedSubmits(InterpreterType interpreterType)
    {
      // filter out own entry
      foreach (var submit in SimulationConfiguration.StartSubmits.Where(s => s.InterpreterType != interpreterType && !string.IsNullOrEmpty(s.SubmitModuleName)))
      {
        yield return submit.SubmitModuleName;
      }
    }

    string GetRobotDataFolder()
    {
      if (SimulationConfiguration.RobotDataFolder == null) return string.Empty;
      return SimulationConfiguration.RobotDataFolder.IsFile ? SimulationConfiguration.RobotDataFolder.LocalPath : SimulationConfiguration.RobotDataFolder.ToString();
    }



    /// <summary>
    /// Returns empty when this interpreter has no start submit or when the stored name no longer
    /// matches a submit program (case-insensitive), so stale selections show as blank.
    /// </summary>
    string GetSubmitValue(InterpreterType interpreterType)
    {
      var submit = SimulationConfiguration.StartSubmits.FirstOrDefault(s => s.InterpreterType == interpreterType);
      if (submit == null || !SubmitExists(submit.SubmitModuleName)) return string.Empty;
      return submit.SubmitModuleName;
    }

    /// <summary>
    /// No connector gives an empty status. The connecting, failed and established states have their
    /// own texts, and every other state reads as not connected.
    /// </summary>
    string LocateConnectionStates()
    {
      switch (currentControllerConnector?.State)
      {
        case OnlineConnectionState.ConnectingNow:
          return Resources.Connecting;
        case null:
          return string.Empty;
        case OnlineConnectionState.ConnectionFailed:
          return Resources.NoConnection;
        case OnlineConnectionState.ConnectionEstablished:
          return Resources.ConnectedState;
        default:
          return Resources.NotConnected;
      }
    }

    void OnControllerConnectorChanged(object sender, EventArgs eventArgs)
    {
      FireControllerConnectorChanged();
    }

    void OnOnlineConnectionsChanged(object sender, EventArgs e)
    {
      ReloadControllerConnector();
    }

    /// <summary>
    /// Any configuration change re-raises all the listed descriptors rather than only the matching
    /// one.
    /// </summary>
    void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Reloading first means the connection state and type raised below come from the handler the
      // manager now returns for this component.
      if (e.PropertyName.Equals("OnlineAddress")) ReloadControllerConnector();
      motionExecutionProperty.RaiseValueChanged();
      rcsVersionProperty.RaiseValueChanged();
      printMethodCallsProperty.RaiseValueChanged();
      useRobotDataGenerationProperty.RaiseValueChanged();
      robotDataFolderProperty.RaiseValueChanged();
      onlineAddressProperty.RaiseValueChanged();
      onlineConnectionModeProperty.RaiseValueChanged();
      onlineSimulationModeProperty.RaiseValueChanged();
      connectionStateProperty.RaiseValueChanged();
      connectionTypeProperty.RaiseValueChanged();
      programModuleNameProperty.RaiseValueChanged();
      programStepModeProperty.RaiseValueChanged();
      foreach (var submitsProperty in submitsProperties)
      {
        submitsProperty.RaiseValueChanged();
      }
    }

    /// <summary>
    /// Does nothing when the selection dialog returns false; otherwise the address is built from
    /// the chosen IP address and host name and written through the descriptor.
    /// </summary>
    void OnSelectAddressClick()
    {
      string hostname;
      string ipAddress;
      if (ControllerSelection.Select(out hostname, out ipAddress))
      {
        onlineAddressProperty.Value = ipAddress.CreateOnlineAddress(hostname);
      }
    }

    /// <summary>
    /// Opens a single-folder picker; on any result other than Ok nothing changes.
    /// </summary>
    void OnSelectRobotDataFolder()
    {
      var dialog = new CommonOpenFileDialog { IsFolderPicker = true, Multiselect = false };
      var result = dialog.ShowDialog();
      if (result != CommonFileDialogResult.Ok)
      {
        return;
      }
      // With multiselect off, the first file name is the single chosen folder, and it is written
      // through the descriptor.
      robotDataFolderProperty.Value = dialog.FileNames.First();
    }

    /// <summary>
    /// These four settings are locked while the simulation is running or paused and become editable
    /// again in every other state.
    /// </summary>
    void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs args)
    {
      onlineAddressProperty.SetIsReadOnly(simulationControl.SimulationState ==
                                          SimulationState.Running ||
                                          simulationControl.SimulationState ==
                                          SimulationState.Paused);

      motionExecutionProperty.SetIsReadOnly(simulationControl.SimulationState ==
                                            SimulationState.Running ||
                                            simulationControl.SimulationState ==
                                            SimulationState.Paused);

      onlineConnectionModeProperty.SetIsReadOnly(simulationControl.SimulationState ==
                                                 SimulationState.Running ||
                                                 simulationControl.SimulationState ==
                                                 SimulationState.Paused);

      onlineSimulationModeProperty.SetIsReadOnly(simulationControl.SimulationState ==
                                                 SimulationState.Running ||
                                                 simulationControl.SimulationState ==
                                                 SimulationState.Paused);
    }

    /// <summary>
    /// Asks the connection manager for this component's handler; with no manager the result is
    /// null. If it is the same instance already held, nothing happens.
    /// </summary>
    void ReloadControllerConnector()
    {
      var connectionHandler = OnlineConnectionManager?.GetConnectionHandler(SimulationConfiguration.Component);
      if (currentControllerConnector == connectionHandler) return;

      if (currentControllerConnector != null)
      {
        // Unhooks the old handler before replacing it so that only one StateChanged subscription
        // exists.
        currentControllerConnector.StateChanged -= OnControllerConnectorChanged;
      }
      currentControllerConnector = connectionHandler;
      // Refreshes the status and type fields even when the new handler is null, so they clear to
      // empty.
      FireControllerConnectorChanged();
      if (currentControllerConnector != null)
      {
        currentControllerConnector.StateChanged += OnControllerConnectorChanged;
      }
    }

    /// <summary>
    /// new Uri throws on text that is not an absolute URI, the same parse that ValidateValidUri
    /// checks.
    /// </summary>
    void SetRobotDataFolder(string obj)
    {
      var uri = new Uri(obj);
      SimulationConfiguration.RobotDataFolder = uri;
    }

    void SetSubmitValue(InterpreterType interpreterType, string value)
    {
      // The configuration stores the selection per interpreter; an empty value is passed through
      // as given.
      SimulationConfiguration.SetStartSubmit(interpreterType, value);
    }

    /// <summary>
    /// Only checks that a submit program of that name exists, ignoring case; it is used to blank
    /// out stale selections in GetSubmitValue.
    /// </summary>
    bool SubmitExists(string name)
    {
      return programManager.GetAllPrograms().Any(
                p => p.ProgramType == ProgramType.Submit && p.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Derives visibility from motion execution type, robot data generation and program module
    /// name. With Rcs and robot data generation on, the RCS version, print calls and generation
    /// flag show while the folder is hidden. Program module and submits show, and all online fields
    /// are hidden.
    /// </summary>
    void UpdatePropertyVisibility()
    {
      // Despite its name, this flag is true only for MotionExecutionType.Controller; that is the
      // only type that shows the online fields, and it hides program and submit selection.
      var motionExecutionIntergrated = SimulationConfiguration.MotionExecution == MotionExecutionType.Controller;
      var motionExecutionRcs = SimulationConfiguration.MotionExecution == MotionExecutionType.Rcs;

      rcsVersionProperty.SetVisibility(motionExecutionRcs);
      printMethodCallsProperty.SetVisibility(motionExecutionRcs);
      useRobotDataGenerationProperty.SetVisibility(motionExecutionRcs);
      robotDataFolderProperty.SetVisibility(motionExecutionRcs && !SimulationConfiguration.UseRobotDataGeneration);
      // Step mode is offered only once a program module is chosen; an empty name hides it.
      programStepModeProperty.SetVisibility(!string.IsNullOrEmpty(SimulationConfiguration.ProgramModuleName));

      onlineAddressProperty.SetVisibility(motionExecutionIntergrated);
      onlineConnectionModeProperty.SetVisibility(motionExecutionIntergrated);
      onlineSimulationModeProperty.SetVisibility(motionExecutionIntergrated);
      connectionStateProperty.SetVisibility(motionExecutionIntergrated);
      connectionTypeProperty.SetVisibility(motionExecutionIntergrated);

      programModuleNameProperty.SetVisibility(!motionExecutionIntergrated);
      // End mode needs both a non-Controller execution type and a chosen program module.
      programEndModeProperty.SetVisibility(!motionExecutionIntergrated && !string.IsNullOrEmpty(SimulationConfiguration.ProgramModuleName));

      foreach (var submitsProperty in submitsProperties)
      {
        submitsProperty.SetVisibility(!motionExecutionIntergrated);
      }
    }

    /// <summary>
    /// Takes a fresh snapshot of submit programs and rebuilds every descriptor's choices. A name
    /// just picked for one interpreter then disappears from the others, and a name just released
    /// becomes available again.
    /// </summary>
    void UpdateSubmits()
    {
      var availableSubmits = programManager.GetAllPrograms()
                                                .Where(p => p.ProgramType == ProgramType.Submit &&
                                                      p.KrlSourceFile != null)
                                                .OrderBy(p => p.Name)
                                                .ToArray();
      foreach (var submit in submitsProperties)
      {
        submit.SetAllowedValues(GetAllowedSubmitValues((InterpreterType)submit.Tag, availableSubmits));
      }
    }
  }
}
