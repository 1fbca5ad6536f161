/*
 * Provides the dockable planner settings panel, exported through MEF both as a dockable screen and
 * as `IKLibPlannerSettingsViewModel`. The constructor configures pane placement, subscribes to the
 * event aggregator and listens for visibility changes from the dock-aware window manager. `Open`
 * stores the objects to display and shows the panel. An application context change or a
 * `RestoreLayout` action hides it again. Each visibility change the window manager reports for
 * this instance is forwarded as `OnOpenOrClosed`.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;

  using Caliburn.Micro;

  using TelveVo.Create3D;
  using TelveVo.UX.Shared;

  using UX.LanviTix.ProcessLayer.kLibModules.Extensions;

  [Export(typeof(IDockableScreen)), Export(typeof(IKLibPlannerSettingsViewModel)), BelneVel.CoreUtil.Attributes.ExcludeFromCodeCoverage]
  internal partial class KLibPlannerSettingsViewModel : DockableConductorSingleActive<IKLibPlannerSettingsViewModel>
                                  , IKLibPlannerSettingsViewModel, IHandle<ApplicationContextChangedMessage>, IHandle<ActionItemExecutedMessage>
  {
    private readonly IDockAwareWindowManager _windowManager;
    /// <summary>
    /// Objects supplied by the last `Open` call. This is null until then or when `Open` is called
    /// without arguments.
    /// </summary>
    private IEnumerable<object> _kLibPlannerSettingsObjects;

    public KLibPlannerSettingsViewModel()
    {

      // Get related objects
      _windowManager                 = IoC.Get<IDockAwareWindowManager>();

      this._windowManager.ScreenVisibilityChanged += this.ScreenVisibilityChanged;

      // Configure panel options
      this.DisplayName               = "KLib Planner Settings";
      this.IsPinned                  = true;
      this.PaneLocation              = DesiredPaneLocation.BottomOfRightPane;
      this.TabGroupId                = "Vc_R_TabGroup";
      this.PaneOrientation           = System.Windows.Controls.Orientation.Vertical;
      this.PanelId                   = "KLibPlannerSettingsPanel";
      this.DesiredPanePosition       = 20;
      this.Width                     = 320;

      // Unsubscribe first, in case the instance already exists.
      IoC.Get<IEventAggregator>().Unsubscribe(this);
      // Subscribing is what routes `ApplicationContextChangedMessage` and
      // `ActionItemExecutedMessage` to the `Handle` methods below.
      IoC.Get<IEventAggregator>().Subscribe(this);
    }
    public IEnumerable<object> KLibPlannerSettingsObjects
    {
      get
      {
        // With no stored objects, each read returns a new list holding one fresh
        // `KLibPlannerSettingsPropertyProvider`. That list is the panel's default content.
        var settingsObjects = this._kLibPlannerSettingsObjects ??  new List<object>()
                                                                  {
                                                                    new KLibPlannerSettingsPropertyProvider()
                                                                  };

        return settingsObjects;
      }
    }

    private void ScreenVisibilityChanged(object sender, EventArgs e)
    {
      // The window manager raises this event for every screen, so only changes to this panel are
      // forwarded.
      if (!ReferenceEquals(sender, this))
      {
        return;
      }

      this.OnOpenOrClosed?.Invoke(this, EventArgs.Empty);
    }

    /// <inheritdoc />
    public event EventHandler<EventArgs> OnOpenOrClosed;
    public void Handle(ActionItemExecutedMessage message)
    {
      // Only the `RestoreLayout` action hides the panel. Every other executed action is ignored.
      if (message.ActionItem.Id != "RestoreLayout")
      {
        return;
      }

      this._windowManager.SetScreenVisibility(this, false);
    }

    public void Handle(ApplicationContextChangedMessage message)
    {
      // Any change of application context hides the panel, whatever the new context is.
      this._windowManager.SetScreenVisibility(this, false);
    }

    /// <inheritdoc />
    public void Open(IEnumerable<object> uiObjects = null)
    {
      this.NotifyOfPropertyChange(() => this.KLibPlannerSettingsObjects);
      this._windowManager.SetScreenVisibility(this, true);
      this._kLibPlannerSettingsObjects = uiObjects;
      // The notification raised after the field is assigned makes bindings re-read the property
      // and show the new objects, or the default provider when `uiObjects` is null.
      this.NotifyOfPropertyChange(nameof(this.KLibPlannerSettingsObjects));
    }
  }
}
