/*
 * View model for a virtual topology device whose ports the user adds and removes by typing a port
 * index. The index maps to a subslot number, which is the index plus the standard interface
 * subslot 0x8000. Command availability and the add/remove visibility flags come from checking that
 * subslot against AvailablePorts. After each port collection change, the index is reset to one
 * past the highest existing subslot. An online device can also open its web server by IP address,
 * with errors reported through the first catalog device's notifier.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Device
{
  public class ProfinetVirtualDeviceViewModel : VirtualDeviceViewModel
  {
    #region Fields

    /// <summary>
    /// Upper bound for the suggested next index, matching the three-digit index text.
    /// </summary>
    private const int PortMaxIndex = 999;
    private ICommand addNewPortCommand;
    private ICommand openDeviceWebServerCommand;
    private ICommand removePortCommand;
    private string portToAddIndexText = "1";

    #endregion

    #region Constructor

    public ProfinetVirtualDeviceViewModel(ITopologyServices topologyServices, ITopologyNameOfStation stationName, ITopologyEditorViewModel topologyEditorViewModel)
      : base(topologyServices, stationName, topologyEditorViewModel)
    {
    }

    #endregion

    #region Override Base	

    /// <summary>
    /// Ports are always built as Profinet virtual ports owned by this instance, not by the passed
    /// view model.
    /// </summary>
    protected override BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port.VirtualPortViewModel CreateNewVirtualPortViewModel(ITopologyServices topologyServices, VirtualDeviceViewModel virtualDeviceViewModel, string portName)
    {
      return new ProfinetVirtualPortViewModel(topologyServices, this, portName);
    }

    #endregion

    #region Publics

    /// <summary>
    /// The exact negation of RemovePortVisible: add is shown only while no port uses the chosen
    /// subslot.
    /// </summary>
    public bool AddNewPortVisible
    {
      get
      {
        return !AvailablePorts.Any(p => ((IProfinetPortIdentification)p.PortIdentification).SubslotNumber == this.PortToAddSubslotNumber);
      }
    }

    /// <summary>
    /// For example, index 3 gives 0x8003; unparsable text gives index 0 and thus 0x8000.
    /// </summary>
    private ushort PortToAddSubslotNumber
    {
      get
      {
        return (ushort)(PortToAddIndex + ((IProfinetTopologyPortFactory)TopologyServices.PortFactory).StandardInterfaceSubslotNumber);
      }
    }

    /// <summary>
    /// Pads to three digits, so 5 becomes "005"; setting the property raises the visibility
    /// notifications.
    /// </summary>
    internal void SetPortToAddIndex(int index)
    {
      this.PortToAddIndexText = String.Format("{0:000}", index);
    }

    /// <summary>
    /// Text that is not an integer yields 0, which both command checks reject.
    /// </summary>
    internal int PortToAddIndex
    {
      get
      {
        int result;

        int.TryParse(this.PortToAddIndexText, out result);

        return result;
      }
    }

    public ICommand AddNewPortCommand
    {
      get
      {
        return this.addNewPortCommand ??
          (this.addNewPortCommand = new RelayCommand(this.OnAddNewPortCommandExecute, CanAddNewPort));
      }
    }

    /// <summary>
    /// Removal is allowed only while the editor is offline.
    /// </summary>
    public override bool IsRemoveableDevice => TopologyEditorViewModel.CommunicationState == CommunicationState.Offline;

    public ICommand OpenDeviceWebServerCommand
    {
      get
      {
        return this.openDeviceWebServerCommand ??
               (this.openDeviceWebServerCommand = new RelayCommand(this.OnOpenDeviceWebServerExecute, this.CanOpenDeviceWebServerExecute));
      }
    }

    public string PortToAddIndexText
    {
      get
      {
        return this.portToAddIndexText;
      }

      // Both visibility flags depend on the index text, so they are re-notified along with it.
      set
      {
        this.portToAddIndexText = value;

        FirePropertyChanged(() => PortToAddIndexText);
        FirePropertyChanged(() => AddNewPortVisible);
        FirePropertyChanged(() => RemovePortVisible);
      }
    }

    public ICommand RemovePortCommand
    {
      get
      {
        return this.removePortCommand ??
               (this.removePortCommand = new RelayCommand(this.OnRemovePortCommandExecute, this.CanRemovePort));
      }
    }

    public bool RemovePortVisible
    {
      get
      {
        return AvailablePorts.Any(p => ((IProfinetPortIdentification)p.PortIdentification).SubslotNumber == this.PortToAddSubslotNumber);
      }
    }

    #endregion

    #region Private

    /// <summary>
    /// Requires a positive index, fewer than ten existing ports, and no port already on the chosen
    /// subslot.
    /// </summary>
    private bool CanAddNewPort(object obj)
    {
      return (this.PortToAddIndex > 0
        && AvailablePorts.Count < 10
        && AvailablePorts.All(p => ((IProfinetPortIdentification)p.PortIdentification).SubslotNumber != this.PortToAddSubslotNumber));
    }

    private bool CanOpenDeviceWebServerExecute(object obj)
    {
      return IsOnline;
    }

    private bool CanRemovePort(object obj)
    {
      return this.PortToAddIndex > 0
        && AvailablePorts.Any(p => ((IProfinetPortIdentification)p.PortIdentification).SubslotNumber == this.PortToAddSubslotNumber);
    }

    /// <summary>
    /// Highest port subslot minus 0x8000, plus one: ports at 0x8001 and 0x8003 give 4. With no
    /// ports the result is 1, and it never exceeds 999.
    /// </summary>
    private int GetNextPortIndex()
    {
      int lastPortIndex = 1;

      if (AvailablePorts.Any())
      {
        lastPortIndex =
          AvailablePorts.Max(p => ((IProfinetPortIdentification)p.PortIdentification).SubslotNumber) -
          ((IProfinetTopologyPortFactory)TopologyServices.PortFactory).StandardInterfaceSubslotNumber + 1;
      }

      if (lastPortIndex > PortMaxIndex)
        return PortMaxIndex;

      return lastPortIndex;
    }

    /// <summary>
    /// The port name is built from the chosen subslot relative to the standard interface subslot,
    /// and then the base class creates the port.
    /// </summary>
    private void OnAddNewPortCommandExecute(object obj)
    {
      string portName = ((IProfinetPortNameTransformer)TopologyServices.PortNameTransformer)
        .ToPortName(this.PortToAddSubslotNumber, ((IProfinetTopologyPortFactory)TopologyServices.PortFactory).StandardInterfaceSubslotNumber);

      CreateNewPort(portName);
    }

    private void OnOpenDeviceWebServerExecute(object obj)
    {
      var request = new DeviceWebServerRequest();
      request.ErrorMessageFormater += RequestErrorMessageFormatter;
      request.Execute(this.GetIpAddress());
    }

    /// <summary>
    /// Shown as an info message with the station's display name; if no notifier is found, nothing
    /// is reported.
    /// </summary>
    private void RequestErrorMessageFormatter(string errorKey)
    {
      this.GetDtmMessageNotifier()?.NotifyInfo(errorKey, this.DisplayStationName);
    }

    /// <summary>
    /// Takes the notifier from the first device in the catalog; a null at any step of the chain
    /// yields null.
    /// </summary>
    private DtmMessageNotifier GetDtmMessageNotifier()
    {
      return this.TopologyEditorViewModel
        ?.DevicesCatalog
        ?.AllAvailableDevices
        ?.FirstOrDefault()?.DeviceDtm
        ?.DtmMessageNotifier;
    }

    /// <summary>
    /// Builds the same name as the add command, so the port at the chosen subslot is the one
    /// removed.
    /// </summary>
    private void OnRemovePortCommandExecute(object obj)
    {
      string portName = ((IProfinetPortNameTransformer)TopologyServices.PortNameTransformer)
        .ToPortName(this.PortToAddSubslotNumber, ((IProfinetTopologyPortFactory)TopologyServices.PortFactory).StandardInterfaceSubslotNumber);

      RemoveExistingPort(portName);
    }

    /// <summary>
    /// The base handler runs first; then the index text moves to the next index, which also
    /// refreshes the visibility flags.
    /// </summary>
    protected override void OnAvailablePortsCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
    {
      base.OnAvailablePortsCollectionChanged(sender, eventArgs);

      this.SetPortToAddIndex(this.GetNextPortIndex());
    }

    #endregion
  }
}
