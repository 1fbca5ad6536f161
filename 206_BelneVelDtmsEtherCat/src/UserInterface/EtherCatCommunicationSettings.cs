/*
 * Builds a two-tab settings interface for an EtherCat communication DTM: a master settings tab and
 * a topology diagram tab. InitializeFields creates both tabs and their views, which AttachToDtm
 * then needs to bind a settings view model, hook events, build the topology view models and select
 * a tab. A topology-change event from the settings view model makes RefreshTopology throw away and
 * rebuild the topology view models, with the owner told the interface is detached while that
 * happens. Edits reported by the topology view are passed on to the owner's first communication
 * channel. DetachFromDtm removes the edit subscription and the solution-saving registration.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using BelneVel.Dtms.Base.Attributes;
  using BelneVel.Dtms.Base.Base;
  using BelneVel.Dtms.Base.UserInterface;
  using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
  using BelneVel.Dtms.Common;
  using BelneVel.Dtms.Common.Interfaces.EtherCat;
  using BelneVel.Dtms.EtherCat.UserInterface.CommunicationSettings.View;
  using BelneVel.Dtms.EtherCat.UserInterface.CommunicationSettings.ViewModel;
  using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
  using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View;
  using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;

  /// <summary>
  /// Implements user interface for EtherCat DTM.
  /// </summary>
  [ToolboxItem(false)]
  [ComVisible(true)]
  [Guid("D42DA5E8-2839-4583-9AEA-C18E54F1E9E3")]
  [Function(FdtStandardFunction.Communication)]
  public class EtherCatCommunicationSettings : DtmUserInterfaceBase
  {
    /// <summary>
    /// View Model for EtherCat Master settings tab.
    /// </summary>
    private EtherCatCommunicationSettingsViewModel etherCatCommunicationSettingsViewModel;

    /// <summary>
    /// View for EtherCat Master settings tab.
    /// </summary>
    private EtherCatCommunicationSettingsView etherCatCommunicationView;

    private EtherCatTopologyDiagramViewModel topologyDiagramViewModel;

    /// <summary>
    /// EtherCat topology tab.
    /// </summary>
    private DtmTabPage topologyVisualEditorPage;

    /// <summary>
    /// View for EtherCat topology tab.
    /// </summary>
    private TopologyVisualEditorView topologyVisualEditorView;

    private EtherCatTopologyEditorViewModel topologyEditorViewModel;

    public IDeviceViewModelsCatalog DeviceViewModelsCatalog { get; set; }

    /// <summary>
    /// Attach DTM to user interface.
    /// </summary>
    /// <param name="dtm">DTM base object.</param>
    protected override void AttachToDtm(IDtmBase dtm)
    {
      IEtherCatCommunicationDtm comDtm = (IEtherCatCommunicationDtm)dtm;
      // Only extension-bus DTMs on controller 8.5.0 or later get the stack options. For example, a
      // controller at 8.4.9 takes the else branch even when it is an extension bus.
      if (comDtm.IsExtensionBus && dtm.ControllerVersion >= new Version(8, 5, 0))
      {
        // The cast expects the stack options to be ExtensionBusStackOptions in this case; any
        // other type throws InvalidCastException.
        var stackOptionsExtensionBus = (ExtensionBusStackOptions)comDtm.GetStackOptions();
        this.etherCatCommunicationSettingsViewModel = new EtherCatCommunicationSettingsViewModel(dtm, stackOptionsExtensionBus);
        this.etherCatCommunicationSettingsViewModel.ETopologyChanged += this.OnTopologyChanged;
      }
      else
      {
        this.etherCatCommunicationSettingsViewModel = new EtherCatCommunicationSettingsViewModel(dtm);
        this.etherCatCommunicationSettingsViewModel.ETopologyChanged += this.OnTopologyChanged;
      }

      // The views come from InitializeFields, so that must run before attaching.
      this.etherCatCommunicationView.DataContext = this.etherCatCommunicationSettingsViewModel;
      this.topologyVisualEditorView.OnModifiedChanged += this.TopologyVisualEditorViewOnOnModifiedChanged;
      this.InitViewModelForView();
      // Runs after the topology view models exist, so the selected topology tab has content.
      this.SelectTab();

      this.RegisterToSolutionSaving(comDtm);
    }

    private void TopologyVisualEditorViewOnOnModifiedChanged(object sender, EventArgs e)
    {
      // The "as" cast gives null for any other channel type, and then the change is not passed on.
      var channel = this.Owner.CommunicationChannels[0] as EtherCatCommunicationChannel;

      channel?.OnDtmChildParameterChanged();
    }

    /// <summary>
    /// Detaches DTM from user interface.
    /// </summary>
    protected override void DetachFromDtm()
    {
      if (this.topologyVisualEditorView != null)
      {
        this.topologyVisualEditorView.OnModifiedChanged -= this.TopologyVisualEditorViewOnOnModifiedChanged;
      }

      this.DeRegisterFromSolutionSaving(this.Owner as IEtherCatCommunicationDtm);
    }

    /// <summary>
    /// Initializes fields used locally in this class.
    /// </summary>
    protected override void InitializeFields()
    {
      DtmTabPage masterSettingsPage = this.CreateTab("UI_MasterSettings");
      this.etherCatCommunicationView = masterSettingsPage.Create<EtherCatCommunicationSettingsView>("UI_MasterSettings", System.Windows.Forms.DockStyle.Fill);

      this.topologyVisualEditorPage = this.CreateTab("UI_Topology");
      this.topologyVisualEditorView = this.topologyVisualEditorPage.Create<TopologyVisualEditorView>("UI_Topology", System.Windows.Forms.DockStyle.Fill);

      this.topologyVisualEditorView.Owner = this.Owner;
    }

    /// <summary>
    /// Called upon topology change.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void OnTopologyChanged(object sender, EventArgs e)
    {
      this.RefreshTopology();
    }

    private void InitViewModelForView()
    {
      // RefreshTopology is passed as a callback, so the editor view model can ask for its own
      // rebuild.
      this.topologyEditorViewModel = new EtherCatTopologyEditorViewModel((IEtherCatCommunicationDtm)this.Owner, new EtherCatTopologyServices(), this.RefreshTopology);
      this.topologyDiagramViewModel = new EtherCatTopologyDiagramViewModel(this.topologyEditorViewModel);

      this.topologyVisualEditorView.DataContext = this.topologyDiagramViewModel;

      // The catalog is replaced on every rebuild, so a reference taken earlier may point to a
      // disposed view model.
      this.DeviceViewModelsCatalog = this.topologyEditorViewModel.DevicesCatalog;
    }

    private void RefreshTopology()
    {
      // Dispose sets the view to null, so a refresh after disposal does nothing.
      if (this.topologyVisualEditorView == null)
      {
        return;
      }
      // Null-conditional because these fields are unset until the first InitViewModelForView.
      this.topologyDiagramViewModel?.Dispose();
      this.topologyEditorViewModel?.Dispose();

      // The owner sees the interface as detached while the view models are replaced, then attached
      // again at the end.
      this.Owner.OnUserInterfaceDetached(this);

      this.InitViewModelForView();

      // The topology tab is marked invalid when the new diagram holds any alarm view models.
      this.topologyVisualEditorPage.IsValid = !this.topologyDiagramViewModel.HasAlarmViewModels;
      this.topologyVisualEditorView.CalculateLayout();

      this.Owner.OnUserInterfaceAttached(this);
    }

    /// <summary>
    /// Selects the topology tab once if the DTM requests it.
    /// </summary>
    internal void SelectTab()
    {
      EtherCatCommunicationDtm communicationDtm = (EtherCatCommunicationDtm)this.Owner;
      if (!communicationDtm.SelectTopologyTabOnAttach)
      {
        return;
      }

      // Clearing the flag makes the tab selection happen once, not on every attach.
      communicationDtm.SelectTopologyTabOnAttach = false;

      // The topology tab is created last. With two pages, index 1 is selected; with one page,
      // nothing changes.
      int lastPageIndex = this.TabControl.DtmPages.Count - 1;
      if (lastPageIndex > 0)
      {
        this.TabControl.SelectedIndex = lastPageIndex;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Nulling the view makes RefreshTopology return early and makes DetachFromDtm skip the
      // unsubscribe.
      this.topologyVisualEditorView = null;
      base.Dispose(disposing);
    }
  }
}
